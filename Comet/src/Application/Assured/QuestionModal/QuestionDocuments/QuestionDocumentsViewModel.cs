/*
 * Loads and serves the reference documents attached to one template question. InitAsync stores the
 * question id, fetches that question's document list through the template question document
 * service, and then marks loading as done. Downloads fetch a document's bytes by id and pass them
 * to the browser-side downloadFromByteArray function. Links open through the navigation service.
 */
using Comet.Model.AuditTemplateSectionQuestion;
using Comet.Model.AuditTemplateSectionQuestionDocument;
using Comet.Shared.Abstractions;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Services.Interface;
using Comet.Shared.Services.Interfaces;

namespace Comet.Application.Assured.QuestionModal.QuestionDocuments
{
    public class QuestionDocumentsViewModel : ViewModelBase
    {
        private readonly IJSRuntime jsRuntime;
        private readonly ITemplateQuestionDocumentUiService templateQuestionDocumentUiService;
        private readonly INavigationUiService navigationUiService;
        private Guid templateQuestionId;
        private List<AuditTemplateSectionQuestionDocumentModel> questionDocuments;
        private bool questionDocumentsLoaded;

        public QuestionDocumentsViewModel(
            IJSRuntime jsRuntime,
            ITemplateQuestionDocumentUiService templateQuestionDocumentUiService,
            INavigationUiService navigationUiService)
        {
            this.jsRuntime = jsRuntime;
            this.templateQuestionDocumentUiService = templateQuestionDocumentUiService;
            this.navigationUiService = navigationUiService;
        }

        public List<AuditTemplateSectionQuestionDocumentModel> QuestionDocuments
        {
            get => questionDocuments;
            set => SetValue(ref questionDocuments, value);
        }

        public bool QuestionDocumentsLoaded
        {
            get => questionDocumentsLoaded;
            set => SetValue(ref questionDocumentsLoaded, value, raisePropertyChanged: false);
        }

        public async Task InitAsync(Guid? templateQuestionId)
        {
            // Value throws InvalidOperationException when no id was given, so the page must supply
            // TemplateQuestionId before initializing.
            this.templateQuestionId = templateQuestionId.Value;
            QuestionDocuments = await templateQuestionDocumentUiService.LoadQuestionDocumentsByTemplateQuestionId(this.templateQuestionId);
            // Set only after the list has been assigned, so it stays false while the fetch is
            // pending; unlike QuestionDocuments, its setter passes raisePropertyChanged: false.
            QuestionDocumentsLoaded = true;
        }

        public async Task DownloadDocument(Guid id, string fileName, string fileType)
        {
            var file = await GetFileByteAsync(id);
            await jsRuntime.InvokeVoidAsync("downloadFromByteArray", new { ByteArray = file, FileName = fileName, ContentType = fileType });
        }

        /// <summary>
        /// Thin wrapper that awaits the service call; DownloadDocument uses it, and callers can
        /// also use it to get the bytes without starting a browser download.
        /// </summary>
        public async Task<byte[]> GetFileByteAsync(Guid id)
        {
            return await templateQuestionDocumentUiService.DownloadFileByte(id);
        }
        
        public void NavigateToLink(string link)
        {
            // The link goes to the navigation service as given, with no checks here.
            navigationUiService.NavigateToExternalPage(link);
        }
    }
}
