/*
 * Connects the Blazor page to its injected view model: on initialization it hands its parameters
 * to the view model once and re-renders whenever the view model raises PropertyChanged. Disposing
 * the component disposes the view model, which ends the view model's stream subscriptions.
 */
using System;
using Comet.Model.Interface;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using static Comet.Common.Constants.FormatConstants;
using Comet.Shared;
using Comet.Resources.InvestigateModule.Investigation.SidGrid;
using Comet.Resources.Common;
using Comet.Model.Investigation;
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationEventData;

namespace Comet.Application.Investigation.InvestigationTasks
{
    [Layout(typeof(MainLayout))]
    public partial class InvestigationTasks: ComponentBase, IDisposable
    {
        [Parameter] public Guid InvestigationId { get; set; }
        [Inject] private InvestigationTasksViewModel ViewModel { get; set; }
        [Parameter] public IInvestigationEventModel Event { get; set; }
        [Parameter] public bool IsReadOnly { get; set; }

        protected override void OnInitialized()
        {
            // The handler is attached before Init, so property changes raised during Init also
            // cause a render. InvokeAsync runs StateHasChanged on the renderer's context, because
            // the notifications come from observable streams.
            ViewModel.PropertyChanged += async (_, _) => await InvokeAsync(StateHasChanged);
            // Parameters are read only here, so later changes from the parent do not reach the
            // view model.
            ViewModel.Init(InvestigationId, Event, IsReadOnly);
        }

        public void Dispose()
        {
            ViewModel?.Dispose();
        }
    }
}
