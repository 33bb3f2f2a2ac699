/*
 * Backs one event-data node on the SID chart. It passes the node's actions (add child, parent or
 * sibling, add constraint, change parent, delete, edit) on to the chart and modal services, and it
 * mirrors evidence mode. Init subscribes to the evidence-mode stream and takes the event model and
 * chart node out of ChartNodeData. Every action reads those two fields, so Init must run before
 * any action. Dispose ends the subscription.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.InvestigationEventData;
using Comet.Reliability.Services.Interfaces;
using Comet.Shared.Abstractions;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace Comet.Reliability.Chart.EventDataNode
{
    public class EventDataChartNodeViewModel : ViewModelBase, IDisposable
    {
        private readonly IInvestigationStateUiService investigationStateUiService;
        private readonly IReliabilityModalUiService reliabilityModalUiService;
        private readonly ISidChartUiService sidChartUiService;

        private InvestigationEventDataModel eventModel = default!;
        private Model.Models.SidChart.SidChartNodeModel nodeData = default!;

        private bool isEvidenceMode;

        /// <summary>
        /// Holds the evidence-mode subscription made in Init until Dispose.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink =
            new CompositeDisposable();

        public EventDataChartNodeViewModel(
            IInvestigationStateUiService investigationStateUiService,
            ISidChartUiService sidChartUiService,
            IReliabilityModalUiService reliabilityModalUiService)
        {
            this.investigationStateUiService = investigationStateUiService;
            this.sidChartUiService = sidChartUiService;
            this.reliabilityModalUiService = reliabilityModalUiService;
        }

        public bool IsEvidenceMode
        {
            get => isEvidenceMode;
            set => SetValue(ref isEvidenceMode, value);
        }

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        public void Init(ChartNodeData chartNodeData)
        {
            subscriptionSink.Add(
                investigationStateUiService.IsEvidenceMode.Subscribe(OnNextEvidenceMode));

            // The as cast yields null when Data holds some other type. In that case AddConstraint
            // throws on reading the id, and the other actions pass null on.
            this.eventModel =
                chartNodeData.Data as InvestigationEventDataModel;
            this.nodeData = chartNodeData.SidChartNode;
        }

        public async Task AddChild()
        {
            await sidChartUiService.AddChildAsync(eventModel, nodeData);
        }

        public async Task AddConstraint()
        {
            // The constraint is tied to this node's investigation and to its event data id.
            await reliabilityModalUiService
                .ShowAddConstraintModal(
                    this.nodeData.InvestigationId,
                    this.eventModel.InvestigationEventDataId);
        }

        public async Task AddParent()
        {
            await sidChartUiService.AddParentAsync(eventModel, nodeData);
        }

        public async Task AddSiblingToLeft()
        {
            await sidChartUiService.AddSiblingLeftAsync(eventModel, nodeData);
        }

        public async Task AddSiblingToRight()
        {
            await sidChartUiService.AddSiblingRightAsync(eventModel, nodeData);
        }

        public async Task ChangeParent()
        {
            // The node is marked as focused before the change-parent modal opens.
            sidChartUiService.SetFocusedNodeId(nodeData.InvestigationItemId);
            await reliabilityModalUiService.ShowChangeParentModal(nodeData);
        }

        public async Task DeleteNode()
        {
            await sidChartUiService.DeleteNodeAsync(nodeData);
        }

        public async Task EditNode()
        {
            await sidChartUiService.ShowEventDataEditor(eventModel);
        }

        /// <summary>
        /// Copies each value from the stream into IsEvidenceMode so that bound views can react to
        /// it.
        /// </summary>
        private void OnNextEvidenceMode(bool evidenceMode)
        {
            IsEvidenceMode = evidenceMode;
        }
    }
}
