/*
 * Runs a dialog that links a source item to a chosen target item with an AND, OR or AND-OR
 * constraint. The component hands its parameters to the view model's Init and re-renders on every
 * property change. Init stores the ids and subscribes to the current investigation. Each
 * investigation it receives refreshes SupportingData from the first event's data, leaving out the
 * source item. Add sends the source, target and constraint to the chart service and then closes
 * the dialog. Disposing the component disposes the view model, which ends the investigation
 * subscription.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.DialogSystem;
using Comet.Model.Investigation;
using Comet.Model.InvestigationEventData;
using Comet.Reliability.Services.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Popups;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Comet.Reliability.AddConstraint
{
    public partial class AddConstraintModal : ComponentBase, IDisposable
    {
        [Parameter]
        public ModalDialogReference ModalDialogReference { get; set; }

        [Parameter]
        public Guid InvestigationId { get; set; }

        [Parameter]
        public Guid SourceItemId { get; set; }

        protected override void OnInitialized()
        {
            // The handler is attached before Init, so the property sets made during Init also
            // trigger a render. InvokeAsync runs StateHasChanged on the component's dispatcher
            // even when the notification comes from elsewhere.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
            ViewModel.Init(InvestigationId, SourceItemId, ModalDialogReference);

            base.OnInitialized();
        }
        public void Dispose()
        {
            ViewModel?.Dispose();
        }
    }

    public class AddConstraintModalViewModel : Shared.Abstractions.ViewModelBase, IDisposable
    {
        private readonly System.Reactive.Disposables.CompositeDisposable subscriptionSink = new System.Reactive.Disposables.CompositeDisposable();
        private readonly IInvestigationStateUiService investigationStateUiService;
        private readonly ISidChartUiService sidChartUiService;
        private ModalDialogReference modalDialogReference;
        private string selectedConstraint;
        private Guid? selectedTarget;
        private Guid sourceItemId;
        private List<InvestigationEventDataModel> supportingData;
        private Guid investigationId;

        /// <summary>
        /// The order matters: Init selects index 0, so "AND" is the default constraint.
        /// </summary>
        public List<string> Constraints { get; } = new List<string> { "AND", "OR", "AND-OR" };
        public AddConstraintModalViewModel(IInvestigationStateUiService investigationStateUiService, ISidChartUiService sidChartUiService)
        {
            this.investigationStateUiService = investigationStateUiService;
            this.sidChartUiService = sidChartUiService;
        }

        public string SelectedConstraint
        {
            get => selectedConstraint;
            set => SetValue(ref selectedConstraint, value);
        }

        public Guid? SelectedTarget
        {
            get => selectedTarget;
            set => SetValue(ref selectedTarget, value);
        }

        public List<InvestigationEventDataModel> SupportingData
        {
            get => supportingData;
            set => SetValue(ref supportingData, value, true);
        }

        public async Task Add()
        {
            // Without a selected target nothing is sent and the dialog stays open.
            if (!SelectedTarget.HasValue)
            {
                return;
            }

            await sidChartUiService.AddConstraintAsync(investigationId, sourceItemId, SelectedTarget.Value, SelectedConstraint);

            // The dialog closes only after the awaited add finishes, so an exception from the
            // service leaves it open.
            modalDialogReference.Close();
        }
        public void Dispose()
        {
            subscriptionSink?.Dispose();
        }

        public void Init(
            Guid investigationId,
            Guid sourceItemId,
            ModalDialogReference modalDialogReference)
        {
            this.investigationId = investigationId;
            this.sourceItemId = sourceItemId;
            this.modalDialogReference = modalDialogReference;

            // The subscription is kept in the sink so Dispose can end it. Until then, every new
            // investigation replaces SupportingData.
            subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
            SelectedConstraint = Constraints[0];
        }

        private void OnNextInvestigation(InvestigationModel investigationModel)
        {
            // Only the first event is used, and an empty event list throws here.
            var invEvent = investigationModel.InvestigationEvents[0];
            // Leaves out the source item itself: with data A, B and C and source B, the list
            // becomes A and C.
            SupportingData = invEvent.InvestigationEventDatas.Where(d => d.InvestigationEventDataId != sourceItemId).ToList();
        }
    }
}
