/*
 * Builds the list of nodes that may become a target node's new parent, and applies the user's
 * choice. Init stores the node and the dialog reference, then subscribes to the current
 * investigation. Every investigation received rebuilds CandidateParents from its first event and
 * that event's data items. Change sends the selection to ChangeParentAsync and then closes the
 * dialog, and Dispose ends the subscription. The handler reads targetNode, so Init must store it
 * before any investigation is handled.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.Models.SidChart;
using Comet.Reliability.Services.Interfaces;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace Comet.Reliability.ChangeParent
{
    /// <summary>
    /// One drop-down entry. Its property names are referenced by string in the dialog component's
    /// field settings.
    /// </summary>
    public class CandidateParent
    {
        public string Description { get; set; } = default!;
        public Guid InvestigationItemId { get; set; } = default;
    }

    public class ChangeParentModalViewModel : ViewModelBase, IDisposable
    {
        private readonly IInvestigationStateUiService investigationStateUiService;
        private readonly ISidChartUiService sidChartUiService;

        private List<CandidateParent> candidateParents;
        private Comet.DialogSystem.ModalDialogReference modalDialogReference;
        private Guid? selectedParent;
        private SidChartNodeModel targetNode;

        /// <summary>
        /// Holds the subscription made in Init, so that Dispose ends it.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink =
            new CompositeDisposable();

        public ChangeParentModalViewModel(
            IInvestigationStateUiService investigationStateUiService,
            ISidChartUiService sidChartUiService)
        {
            this.investigationStateUiService = investigationStateUiService;
            this.sidChartUiService = sidChartUiService;
        }

        public List<CandidateParent> CandidateParents
        {
            get => candidateParents;
            set => SetValue(ref candidateParents, value);
        }

        public Guid? SelectedParent
        {
            get => selectedParent;
            set => SetValue(ref selectedParent, value);
        }

        public async Task Change()
        {
            // With nothing selected, Change returns without closing the dialog.
            if (this.SelectedParent is null)
            {
                return;
            }

            await sidChartUiService.ChangeParentAsync(
                targetNode,
                this.SelectedParent.Value);

            // This line runs only if ChangeParentAsync finishes without throwing, so a failure
            // leaves the dialog open.
            this.modalDialogReference.Close();
        }

        public void Dispose()
        {
            if (subscriptionSink is null)
            {
                return;
            }

            subscriptionSink.Dispose();
        }

        public void Init(
            SidChartNodeModel targetNode,
            Comet.DialogSystem.ModalDialogReference modalDialogReference)
        {
            this.targetNode = targetNode;
            this.modalDialogReference = modalDialogReference;

            subscriptionSink.Add(
                investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
        }

        private void OnNextInvestigation(Model.Investigation.InvestigationModel investigationModel)
        {
            // The first event is taken as the root, which assumes the investigation has at least
            // one event.
            Model.InvestigationEvent.InvestigationEventModel rootEvent =
                investigationModel.InvestigationEvents[0];

            List<CandidateParent> candidateParents = new List<CandidateParent>();

            // The root is offered only when it is not already the node's parent.
            if (targetNode.ParentId != rootEvent.InvestigationEventId)
            {
                candidateParents.Add(
                    new CandidateParent
                    {
                        Description = rootEvent.Description,
                        InvestigationItemId = rootEvent.InvestigationEventId
                    });
            }

            // The node itself and its current parent are both excluded. For example, node A with
            // parent B and data items A, B, C yields the root, if it isn't B, followed by C.
            var q = rootEvent
                .InvestigationEventDatas.Where(
                    n =>
                        n.InvestigationEventDataId != targetNode.InvestigationItemId &&
                        n.InvestigationEventDataId != targetNode.ParentId)
                .Select(d =>
                    new CandidateParent
                    {
                        Description = d.Description,
                        InvestigationItemId = d.InvestigationEventDataId
                    })
                .ToList();

            candidateParents.AddRange(q);

            // The list is replaced as a whole through the setter rather than changed in place.
            CandidateParents = candidateParents;
        }
    }
}
