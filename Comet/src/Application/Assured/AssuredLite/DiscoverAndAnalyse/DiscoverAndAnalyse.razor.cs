/*
 * Renders the Discover and Analyse page for one investigation, and defines the view model behind
 * its reference-files table. The page component injects DiscoverAndAnalyseViewModel and subscribes
 * to its PropertyChanged so that any view-model change re-renders the page. It then runs InitAsync
 * with the route's InvestigationId. The render tree shows a spinner, nothing, or the full layout,
 * depending on the view model's HasLoaded and DataLoaded flags, and child panels receive EventId,
 * InvestigationId and IsEdit from the view model. ReferenceFilesTableViewModel follows the same
 * subscribe-then-initialise order to load an audit's reference files and hand a chosen file's
 * bytes to a browser download script.
 */
using Comet.Application.Assured.AssuredLite.DiscoverAndAnalyse.Notepad;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;
using Comet.Application.Assured.AssuredLite.DiscoverAndAnalyse.AuditFindingDetails;
using Comet.Application.Assured.AssuredLite.DiscoverAndAnalyse.ReferenceFilesTable;
using Comet.Application.CometLite.CometLiteBarriersContainer;
using Comet.Application.CometLite.CometLiteChangesContainer;
using Comet.Application.CometLite.CometLiteImageGallery;
using Comet.Application.CometLite.CometLiteRootMaps;
using Comet.Common;
using Comet.Model.Investigation;
using Comet.Shared;
using Comet.Shared.Abstractions;
using Comet.Shared.Components.AutoSaveTextField;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Spinner;
using System.Text.Json;
using Syncfusion.Blazor.Navigations;
using Comet.Utility;

namespace Comet.Application.Assured.AssuredLite.DiscoverAndAnalyse
{
    /// <summary>
    /// The route matches only when the last segment parses as a Guid, so a malformed id gives no
    /// route match instead of reaching InvestigationId.
    /// </summary>
    [Microsoft.AspNetCore.Components.Route("/assured-lite-discover-and-analyse/{InvestigationId:guid}")]
    [Layout(typeof(AssuredLiteLayout))]
    [HasInvestigationPermissions]
    public class DiscoverAndAnalyse : ComponentBase, IDisposable
    {
        /// <summary>
        /// The view model comes from dependency injection, and every render reads its flags and
        /// values, so this component keeps no page state of its own besides InvestigationId.
        /// </summary>
        [Inject] DiscoverAndAnalyseViewModel ViewModel { get; set; }

        [Parameter] public Guid InvestigationId { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // StateHasChanged goes through InvokeAsync because the view model may raise
            // PropertyChanged from an observable callback outside the renderer's synchronization
            // context. The handler is attached before InitAsync so that changes raised during
            // initialisation also trigger a render.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);

            // Blazor renders once before this await finishes and again after it, so the first pass
            // normally sees HasLoaded false and shows the spinner.
            await ViewModel.InitAsync(InvestigationId);
        }

        public void Dispose()
        {
            // Disposing the view model disposes its subscription sink, which ends its
            // subscriptions to the investigation state streams.
            ViewModel.Dispose();
        }

        /// <summary>
        /// The markup is built by hand. Sequence numbers identify source positions for Blazor's
        /// diffing: each branch uses its own fixed numbers, and gaps such as 10, 20, 30 are allowed
        /// as long as each number stays tied to the same call.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // HasLoaded turns true only after the state service's InitAsync has completed.
            if (!ViewModel.HasLoaded)
            {
                builder.OpenComponent<SfSpinner>(0);
                builder.AddComponentParameter(1, "Size", "60");
                builder.AddComponentParameter(2, "Visible", true);
                builder.AddComponentParameter(3, "CssClass", "e-spin-overlay comet-spinner");
                builder.CloseComponent();
                return;
            }

            // Data that has loaded but is incomplete, such as an investigation with no events or
            // no findings, renders an empty page instead of panels with an empty EventId.
            if (!ViewModel.DataLoaded)
            {
                return;
            }

            // The layout is an incident summary row above a body of three columns, 5, 3 and 4 grid
            // units wide.
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "content-scrolling-container discover-analyse-content-container");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "comet-lite-incident-summary-container col-12");
            builder.AddMarkupContent(14, "<h4 class=\"header-text\">Incident Summary</h4>");
            builder.OpenComponent<SfCard>(15);
            builder.AddComponentParameter(16, "CssClass", "comet-lite-incident-summary-card");
            // The card's content is a render fragment that RenderIncidentSummary builds when the
            // card itself renders.
            builder.AddAttribute(17, "ChildContent", (RenderFragment)RenderIncidentSummary);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "comet-lite-main-body-container col-12");

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "col-5 comet-lite-rca-notepad-container");
            builder.OpenComponent<AssuredLiteNotepad>(24);
            builder.AddComponentParameter(25, "EventId", ViewModel.EventId);
            builder.AddComponentParameter(26, "IsEdit", ViewModel.IsEdit);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "col-3 middle-section");
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "comet-lite-barriers-and-changes-container");
            builder.OpenElement(34, "h4");
            builder.AddAttribute(35, "class", "header-text barriers-and-changes-header");
            // The header reads as the investigation's BarrierButtonLabel followed by " & Changes
            // ", so a label of Barriers gives "Barriers & Changes ".
            builder.AddContent(36, ViewModel.BarrierButtonLabel);
            builder.AddContent(37, " & Changes ");
            builder.CloseElement();
            builder.OpenComponent<SfCard>(38);
            builder.AddComponentParameter(39, "CssClass", "comet-lite-barriers-and-changes-card");
            builder.AddAttribute(40, "ChildContent", (RenderFragment)RenderBarriersAndChanges);
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenComponent<CometLiteImageGallery>(41);
            builder.AddComponentParameter(42, "IsEdit", ViewModel.IsEdit);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "col-4 comet-lite-rootmaps-container");
            // Both the tab control's event handlers and its items come from RenderTabs.
            builder.OpenComponent<SfTab>(52);
            builder.AddAttribute(53, "ChildContent", (RenderFragment)RenderTabs);
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderIncidentSummary(RenderTreeBuilder card)
        {
            card.OpenComponent<CardContent>(0);
            // Nested fragments restart sequence numbers at 0 because each fragment is a separate
            // frame scope for diffing.
            card.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<AutoSaveTextField>(0);
                // OnSave receives the function returned by SaveField, which sends the edited text
                // to the server under the field name BackgroundInfo; the field is read-only
                // whenever IsEdit is false.
                content.AddComponentParameter(1, "OnSave", ViewModel.SaveField("BackgroundInfo"));
                content.AddComponentParameter(2, "Readonly", !ViewModel.IsEdit);
                content.AddComponentParameter(3, "RichTextEditor", true);
                content.AddComponentParameter(4, "Inline", true);
                content.AddComponentParameter(5, "Value", ViewModel.Investigation.BackgroundInfo);
                // ValueChanged writes the text straight into the in-memory investigation, so later
                // renders show the edited value whether or not the save call succeeds.
                content.AddComponentParameter(6, "ValueChanged",
                    EventCallback.Factory.Create<string>(this, value => ViewModel.Investigation.BackgroundInfo = value));
                content.CloseComponent();
            }));
            card.CloseComponent();
        }

        private void RenderBarriersAndChanges(RenderTreeBuilder card)
        {
            card.OpenComponent<CardContent>(0);
            card.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(0, "div");
                content.AddAttribute(1, "class", "comet-lite-barriers-container");
                // The barriers panel and the changes panel receive the same InvestigationId,
                // EventId and IsEdit, so both work against the first investigation event chosen by
                // the view model.
                content.OpenComponent<CometLiteBarriersContainer>(2);
                content.AddComponentParameter(3, "InvestigationId", InvestigationId);
                content.AddComponentParameter(4, "EventId", ViewModel.EventId);
                content.AddComponentParameter(5, "IsEdit", ViewModel.IsEdit);
                content.CloseComponent();
                content.CloseElement();

                content.OpenElement(6, "div");
                content.AddAttribute(7, "class", "comet-lite-changes-container");
                content.OpenComponent<CometLiteChangesContainer>(8);
                content.AddComponentParameter(9, "InvestigationId", InvestigationId);
                content.AddComponentParameter(10, "EventId", ViewModel.EventId);
                content.AddComponentParameter(11, "IsEdit", ViewModel.IsEdit);
                content.CloseComponent();
                content.CloseElement();
            }));
            card.CloseComponent();
        }

        /// <summary>
        /// Tab order matters here: the first TabItem is index 0 and the second is index 1, matching
        /// auditFindingDetailsIndex and rootMapsTabIndex in the view model, which pick each
        /// header's CSS class.
        /// </summary>
        private void RenderTabs(RenderTreeBuilder tab)
        {
            tab.OpenComponent<TabEvents>(0);
            tab.AddComponentParameter(1, "Selecting",
                EventCallback.Factory.Create<SelectingEventArgs>(this, SfUtility.DisableTabSwitchOnSwipe));
            // Because this component is the callback's receiver, Blazor re-renders it after the
            // handler runs, and that render recomputes both header classes from the newly stored
            // index; SetSelectedTabIndex itself raises no change notification.
            tab.AddComponentParameter(2, "Selected",
                EventCallback.Factory.Create<SelectEventArgs>(this, args => ViewModel.SetSelectedTabIndex(args.SelectedIndex)));
            tab.CloseComponent();

            tab.OpenComponent<TabItems>(3);
            tab.AddAttribute(4, "ChildContent", (RenderFragment)(items =>
            {
                items.OpenComponent<TabItem>(0);
                items.AddAttribute(1, "HeaderTemplate", (RenderFragment)(header =>
                {
                    header.OpenElement(0, "span");
                    header.AddAttribute(1, "class", ViewModel.GetFindingDetailsTabCssClass());
                    header.AddContent(2, "Audit Finding Details ");
                    header.CloseElement();
                }));
                items.AddAttribute(2, "ContentTemplate", (RenderFragment)(content =>
                {
                    // The finding details tab receives no parameters from this page.
                    content.OpenComponent<AuditFindingDetails.AuditFindingDetails>(0);
                    content.CloseComponent();
                }));
                items.CloseComponent();

                items.OpenComponent<TabItem>(3);
                items.AddAttribute(4, "HeaderTemplate", (RenderFragment)(header =>
                {
                    header.OpenElement(0, "span");
                    header.AddAttribute(1, "class", ViewModel.GetRootMapsTabCssClass());
                    header.AddContent(2, "Root Maps");
                    header.CloseElement();
                }));
                items.AddAttribute(5, "ContentTemplate", (RenderFragment)(content =>
                {
                    // Root maps get InvestigationId and IsEdit but no EventId.
                    content.OpenComponent<CometLiteRootMaps>(0);
                    content.AddComponentParameter(1, "InvestigationId", InvestigationId);
                    content.AddComponentParameter(2, "IsEdit", ViewModel.IsEdit);
                    content.CloseComponent();
                }));
                items.CloseComponent();
            }));
            tab.CloseComponent();
        }
    }
}

namespace Comet.Application.Assured.AssuredLite.DiscoverAndAnalyse.ReferenceFilesTable
{
    using System.Reactive.Disposables;
    using System.Text.Json;
    using global::Comet.Application.Assured.AssuredLite.DiscoverAndAnalyse;
    using global::Comet.Application.Investigation.Services.Interfaces;
    using global::Comet.Model.AuditReferenceFile;
    using global::Comet.Services.Interface;
    using global::Comet.Shared.Abstractions;
    using Microsoft.AspNetCore.Components;
    using Microsoft.JSInterop;
    using Syncfusion.Blazor.Grids;

    /// <summary>
    /// Keeps the latest reference file list for an audit and downloads a file by id through browser
    /// interop. Callers run InitAsync, and Dispose ends both subscriptions together.
    /// </summary>
    public class ReferenceFilesTableViewModel : ViewModelBase, IDisposable
    {
        private readonly CompositeDisposable subscriptionSink = new();
        private readonly IInvestigationStateUiService investigationStateUiService;
        private readonly IAuditReferenceFileUiService referenceFileUiService;
        private readonly IJSRuntime jsRuntime;

        /// <summary>
        /// Set from each non-null investigation, and stays Guid.Empty until one arrives.
        /// </summary>
        private Guid auditId;

        private List<AuditReferenceFileModel> references;

        public ReferenceFilesTableViewModel(IInvestigationStateUiService investigationStateUiService, IAuditReferenceFileUiService referenceFileUiService, IJSRuntime jsRuntime)
        {
            this.investigationStateUiService = investigationStateUiService;
            this.referenceFileUiService = referenceFileUiService;
            this.jsRuntime = jsRuntime;
        }

        public List<AuditReferenceFileModel> References
        {
            get => references;
            set => SetValue(ref references, value);
        }

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        public async Task InitAsync()
        {
            // Subscriptions are made first so that values the services publish during the loading
            // calls below are caught.
            subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
            subscriptionSink.Add(referenceFileUiService.ReferenceFiles.Subscribe(OnNextReferenceFiles));

            // The state service is re-initialised with the id it already holds instead of one
            // passed in.
            await investigationStateUiService.InitAsync(investigationStateUiService.InvestigationId);

            // This uses whatever auditId OnNextInvestigation last stored, so the request targets
            // the right audit only if an investigation was delivered before this line; otherwise
            // Guid.Empty is sent.
            await referenceFileUiService.LoadReferenceFilesByAuditId(auditId);
        }

        public void OnNextInvestigation(Comet.Model.Investigation.InvestigationModel model)
        {
            if (model != null)
            {
                // Nullable Value throws InvalidOperationException when AuditId is null, so an
                // investigation without an audit id ends here with an exception.
                auditId = model.AuditId.Value;
            }
        }

        public void OnNextReferenceFiles(List<AuditReferenceFileModel> models)
        {
            // Null results are ignored, so References keeps its last list, or null if none has
            // arrived.
            if (models != null)
            {
                References = models;
            }
        }

        /// <summary>
        /// Returns whatever DownloadFileByte yields for the id; DownloadDocument is its caller in
        /// this class.
        /// </summary>
        public async Task<byte[]> GetFileByteAsync(Guid id)
        {
            return await referenceFileUiService.DownloadFileByte(id);
        }

        /// <summary>
        /// fileType is passed as the MIME type and fileName as the saved name, and the whole file
        /// is held in memory as one array before it reaches the script.
        /// </summary>
        public async Task DownloadDocument(Guid id, string fileName, string fileType)
        {
            byte[] byteFile = await GetFileByteAsync(id);

            // Calls a JS function named "downloadFromByteArray" with the file bytes, name and MIME
            // type. Blazor hands byte[] to the script as a Uint8Array.
            await jsRuntime.InvokeVoidAsync("downloadFromByteArray", new
            {
                ByteArray = byteFile,
                FileName = fileName,
                ContentType = fileType
            });
        }


    }

}
