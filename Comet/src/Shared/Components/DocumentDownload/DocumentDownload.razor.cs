/*
 * A routable page, open only to authorized users, that shows a waiting message while its view
 * model fetches the investigation document whose GUID is in the route and sends it to the browser
 * as a download.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Threading.Tasks;

namespace Comet.Shared.Components.DocumentDownload
{
    [Authorize]
    [Route("/downloaddocument/{InvestigationDocumentId:guid}")]
    public class DocumentDownload : ComponentBase
    {
        [Parameter]
        public Guid InvestigationDocumentId { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<p>Downloading document please wait...</p>");
        }

        /// <summary>
        /// Blazor runs this once per component instance, so the download starts when the page first
        /// initializes.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await ViewModel.InitAsync(InvestigationDocumentId);
        }

        [Inject]
        private DocumentDownloadViewModel ViewModel { get; set; }
    }
}
