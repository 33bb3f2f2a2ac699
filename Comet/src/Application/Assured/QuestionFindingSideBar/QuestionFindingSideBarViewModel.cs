/*
 * Backs the findings side bar for an investigation by copying the current investigation's findings
 * and name, and the side bar's open state, from two observable streams on UI services. Init
 * subscribes to both streams and keeps the subscriptions in a CompositeDisposable, so the
 * properties stay empty until Init runs and stop updating after Dispose. Toggling the side bar and
 * refreshing the investigation are handed back to the services, so the properties change only when
 * those streams emit. Downloads fetch a document's bytes from the finding service and pass them to
 * the browser-side downloadFromByteArray function through JS interop.
 */
using Comet.Application.Assured.Services.Interfaces;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.Investigation;
using Comet.Shared.Abstractions;
using Comet.Services.Interface;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace Comet.Application.Assured.QuestionFindingSideBar
{
    public class QuestionFindingSideBarViewModel : ViewModelBase, IDisposable
    {
        private readonly IInvestigationStateUiService investigationStateUiService;
        private readonly IInvestigationToolbarUiService investigationToolbarUiService;
        private readonly IFindingUiService findingUiService;
        private readonly IJSRuntime jsRuntime;
        /// <summary>
        /// Holds every subscription made in Init so that one Dispose call ends them all.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();
        List<AuditSectionQuestionFindingModel> findings;
        bool hasFindings;
        string investigationName;
        bool visible;
        /// <summary>
        /// The field is readonly but the dictionary is not, so entries added here are seen by every
        /// user of this instance.
        /// </summary>
        public readonly Dictionary<string, object> HtmlAttributes = new Dictionary<string, object> { { "class", "finding-side-bar" } };

        public QuestionFindingSideBarViewModel(
            IInvestigationStateUiService investigationStateUiService,
            IInvestigationToolbarUiService investigationToolbarUiService,
            IFindingUiService findingUiService,
            IJSRuntime jsRuntime)
        {
            this.investigationStateUiService = investigationStateUiService;
            this.investigationToolbarUiService = investigationToolbarUiService;
            this.findingUiService = findingUiService;
            this.jsRuntime = jsRuntime;
        }

        public List<AuditSectionQuestionFindingModel> Findings
        {
            get => findings;
            set => SetValue(ref findings, value);
        }

        public bool HasFindings
        {
            get => hasFindings;
            set => SetValue(ref hasFindings, value);
        }

        public string InvestigationName
        {
            get => investigationName;
            set => SetValue(ref investigationName, value);
        }

        public bool Visible
        {
            get => visible;
            set => SetValue(ref visible, value);
        }
       
        public void Dispose() => subscriptionSink?.Dispose();

        /// <summary>
        /// Each call adds another pair of subscriptions, so call it once per instance, before the
        /// properties are read.
        /// </summary>
        public void Init()
        {
            subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
            subscriptionSink.Add(investigationToolbarUiService.FindingSidebarOpen.Subscribe(OnNextFindingSidebarOpen));
        }

        public async Task DownloadDocumentAsync(Guid documentId, string fileName, string fileType)
        {
            var file = await findingUiService.GetFileBytesAsync(documentId);
            // The whole file is already in memory at this point and is sent to the browser inside
            // the interop call, together with the name and content type the caller supplied.
            await jsRuntime.InvokeVoidAsync("downloadFromByteArray", new { ByteArray = file, FileName = fileName, ContentType = fileType });
        }

        void OnNextInvestigation(InvestigationModel investigation)
        {
            // A missing findings list becomes an empty list, so HasFindings is false instead of
            // Any throwing on null.
            Findings = investigation.Findings ?? new List<AuditSectionQuestionFindingModel>();
            HasFindings = Findings.Any();
            InvestigationName = investigation.Name;
        }

        /// <summary>
        /// Visible is not set here; it changes only when the service emits on FindingSidebarOpen
        /// and OnNextFindingSidebarOpen runs.
        /// </summary>
        public void ToggleFindingSidebar() => investigationToolbarUiService.ToggleFindingSidebar();

        void OnNextFindingSidebarOpen(bool incomingfindingSidebarOpen)
        {
            Visible = incomingfindingSidebarOpen;
        }

        public async Task ActionUpdated()
        {
            // Nothing is assigned here; a refreshed investigation emitted on CurrentInvestigation
            // reaches OnNextInvestigation through the subscription made in Init.
            await investigationStateUiService.RefreshInvestigationAsync();
        }
    }
}
