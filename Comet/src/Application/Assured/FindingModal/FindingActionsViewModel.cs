/*
 * Holds the ordered list of actions for one finding, plus flags for the add button and for whether
 * any actions exist. Init subscribes to findingUiService.CurrentActions and stores the finding id.
 * Each emission from that stream replaces Actions, recomputes HasActions and sorts the list by
 * creation time. SetParameters runs the same steps on a list the caller supplies.
 * OpenRemedialActionModal needs the id that Init stores, so Init must run first. Dispose ends the
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Model.InvestigationAction;
using Comet.Model.Models.AssuredAction;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.Assured.FindingModal
{
    public class FindingActionsViewModel : ViewModelBase, IDisposable
    {
        private readonly IFindingUiService findingUiService;
        private readonly ICometModalUiService cometModalUiService;
        /// <summary>
        /// Whole lists are swapped in and never edited in place, so every change goes through the
        /// Actions setter.
        /// </summary>
        private List<AssuredActionModel> actions;
        private Guid findingId;
        private bool enableAddButton;
        private InvestigationActionModel selectedAction;
        private bool hasActions;
        private CompositeDisposable subscriptionSink = new CompositeDisposable();

        public FindingActionsViewModel(IFindingUiService findingUiService, ICometModalUiService cometModalUiService)
        {
            this.findingUiService = findingUiService;
            this.cometModalUiService = cometModalUiService;
        }

        public List<AssuredActionModel> Actions
        {
            get => actions;
            set { SetValue(ref actions, value, true); }
        }

        public InvestigationActionModel SelectedAction
        {
            get => selectedAction;
            set { SetValue(ref selectedAction, value, true); }
        }

        public bool EnableAddButton
        {
            get => enableAddButton;
            set { SetValue(ref enableAddButton, value); }
        }

        public bool HasActions
        {
            get => hasActions;
            set { SetValue(ref hasActions, value); }
        }

        public void Init(Guid findingId, bool enableAddButton)
        {
            // Each Init call replaces the previous subscription; Dispose releases the current one.
            subscriptionSink.Clear();
            subscriptionSink.Add(findingUiService.CurrentActions.Subscribe(OnNextCurrentActions));
            this.findingId = findingId;
            this.EnableAddButton = enableAddButton;
        }

        public void SetParameters(List<AssuredActionModel> actions)
        {
            Actions = actions;
            // The `?.Any() == true` form turns a null list into false as well as an empty one.
            HasActions = Actions?.Any() == true;
            ReOrderActions();
        }

        private void OnNextCurrentActions(List<AssuredActionModel> incomingCurrentActions)
        {
            Actions = incomingCurrentActions;
            HasActions = Actions?.Any() == true;
            ReOrderActions();
        }

        public async Task OpenRemedialActionModal()
        {
            // Uses the id that Init stored. Before Init runs, the field holds the Guid default.
            await findingUiService.ShowRemedialActionModal(findingId);
        }

        public void ReOrderActions()
        {
            if (Actions?.Any() == true)
            {
                // OrderBy is a stable sort, so actions with equal Created values keep the order
                // they arrived in. For example, actions created at t=2, t=1 and t=2 become t=1,
                // t=2, t=2, and the two t=2 actions stay in their original order. ToList builds a
                // new list, so the caller's list object is left unsorted.
                Actions = Actions.OrderBy(x => x.ActionEntity.Created).ToList();
            }
        }

        public void Dispose()
        {
            // Once a CompositeDisposable is disposed, it disposes anything added to it at once. A
            // later Init call therefore leaves no live subscription.
            subscriptionSink.Dispose();
        }
    }
}
