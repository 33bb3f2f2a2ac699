/*
 * A Blazor component that lists the documents of one investigation event and lets the user
 * download them. The view model is re-initialised from the parameters each time they are set. Any
 * property change it raises re-renders the component. A download fetches the bytes through the
 * view model and hands them to a browser-side JavaScript function.
 */
using Comet.Model.Interface;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace Comet.Application.Investigation.InvestigationDocuments
{
    [Layout(typeof(Shared.MainLayout))]
    public partial class InvestigationDocuments : ComponentBase
    {

        #region Inject
        [Inject]
        private IJSRuntime jsRuntime { get; set; }

        [Inject]
        private InvestigationDocumentsViewModel ViewModel { get; set; }
        #endregion Inject

        #region Parameter

        [Parameter]
        public Guid InvestigationId { get; set; }

        [Parameter]
        public IInvestigationEventModel Event { get; set; }

        [Parameter]
        public bool IsReadOnly { get; set; }
        #endregion Parameter

        protected override void OnInitialized()
        {
            // Subscribed once per component instance; InvokeAsync runs StateHasChanged on the
            // component's dispatcher, whichever context raised the change.
            ViewModel.PropertyChanged += async (s, e) => await InvokeAsync(StateHasChanged);
        }

        protected override void OnParametersSet()
        {
            // Runs after every parameter update, so the document list is rebuilt from the Event
            // passed in whenever the parent supplies new values.
            ViewModel.Init(InvestigationId, Event, IsReadOnly);
        }

        /// <summary>
        /// Download a document
        /// </summary>
        public async Task DownloadDocument(Guid id, string fileName, string fileType)
        {
            var bytes = await ViewModel.DownloadDocumentAsync(id);
            // The bytes, file name and type travel as one anonymous object, so the JavaScript
            // function "downloadFromByteArray" must read the properties byteArray, fileName and
            // fileType.
            await jsRuntime.InvokeVoidAsync("downloadFromByteArray", new { byteArray = bytes, fileName = fileName, fileType = fileType });
        }
    }
}
