/*
 * Page shell for the audit findings view: the injected view model does all the loading, the page
 * re-renders whenever it raises a property change, and disposing the page disposes the view model.
 */
using System.Net.Http.Json;
using System.Threading.Tasks;
using Comet.Application.Assured.InvestigationCard;
using Comet.Common.Constants;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.Investigation;
using Comet.Shared;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Assured.AuditInvestigationFindings
{
    [Layout(typeof(MainLayout))]
    public partial class AuditInvestigationFindings : IDisposable
    {
        #region Properties

        [Inject]
        private AuditInvestigationFindingsViewModel ViewModel { get; set; }

        #endregion Properties


        /// <summary>
        /// Every view model change re-renders through InvokeAsync, because stream callbacks may run
        /// off the render context.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Attached before Init, so values set during loading also trigger a render.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);

            await ViewModel.Init();
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            // Ends the view model's audit and investigation stream subscriptions.
            ViewModel.Dispose();
        }
    }
}
