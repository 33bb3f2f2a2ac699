/*
 * Page for an audit's findings that passes the route's audit id to its view model and re-renders
 * whenever the view model raises PropertyChanged. The section, finding and actions route values
 * are bound as parameters but are not read in this code. Disposing the page disposes the view
 * model and its subscriptions.
 */
using System;
using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;
using Comet.Application.Assured.AuditFindings.Sections;
using Comet.Model.Audit;
using Comet.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Notifications;

namespace Comet.Application.Assured.AuditFindings
{
    [Authorize]
    [Layout(typeof(AuditLayout))]
    [Route("/assured/audit/{AuditId:guid}/{SectionId:guid?}/{FindingId:guid?}/{ShowActions:bool?}")]
    public partial class AuditFindings : IDisposable
    {
        #region Properties

        [Inject]
        private AuditFindingsViewModel ViewModel { get; set; }

        [Parameter]
        public Guid AuditId { get; set; }

        [Parameter]
        public Guid? SectionId { get; set; }

        [Parameter]
        public Guid? FindingId { get; set; }

        [Parameter]
        public bool? ShowActions { get; set; }

        #endregion Properties

        protected override async Task OnInitializedAsync()
        {
            // InvokeAsync runs the re-render on the renderer's dispatcher. The handler is attached
            // before InitAsync so values pushed during loading already redraw the page.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);

            await ViewModel.InitAsync(AuditId);
        }

        public void Dispose()
        {
            ViewModel.Dispose();
        }
    }
}
