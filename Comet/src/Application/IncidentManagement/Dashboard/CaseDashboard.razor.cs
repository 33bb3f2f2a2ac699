/*
 * Builds the incident-management dashboard in code. The top row holds a card of three chart tabs
 * next to a card of upcoming actions. Below that sit a loading spinner and a tab set of case
 * tables. Small static helpers each return a RenderFragment, and the tree is built by nesting
 * them. The injected view model controls whether the spinner shows and whether the admin-only tabs
 * show, and its change events make the page re-render.
 */
using Comet.Application.IncidentManagement.Dashboard.Charts;
using Comet.Blazor.Common.Common;
using Comet.Shared;
using Comet.Utility;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Spinner;
using System.ComponentModel;
using ActionsTablePagedComponent = Comet.Shared.Components.ActionsTablePaged.ActionsTablePaged;
using CasesTableComponent = Comet.Application.IncidentManagement.Dashboard.CasesTable.CasesTable;

namespace Comet.Application.IncidentManagement.Dashboard
{
    [HasIncidentManagementPermissions]
    [Layout(typeof(MainLayout))]
    [Route("/incidentmanagement")]
    public class CaseDashboard : ComponentBase
    {
        [Inject]
        private CaseDashboardViewModel ViewModel { get; set; }

        /// <summary>
        /// The handler is attached before awaiting InitAsync, so changes raised during
        /// initialisation, such as IsInitialised turning true, already cause a re-render.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            void OnVmPropertyChanged(object sender, PropertyChangedEventArgs args)
            {
                // InvokeAsync runs the re-render on the renderer's synchronization context,
                // because PropertyChanged may be raised off that context.
                InvokeAsync(StateHasChanged);
            }

            ViewModel.PropertyChanged += OnVmPropertyChanged;
            await ViewModel.InitAsync();
        }

        /// <summary>
        /// Sequence numbers are fixed per call site, as Blazor's diff expects; each nested
        /// RenderFragment renders into its own frame range, which is why the helpers restart
        /// numbering at 0.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "content-scrolling-container");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-md-4");
            builder.OpenComponent<SfCard>(6);
            builder.AddComponentParameter(7, "CssClass", "h-100 d-block");
            builder.AddAttribute(8, "ChildContent", CardContentOf(Tabs(
                CardTabItem("Case Status", ChildComponent<CaseStatusChart>()),
                CardTabItem("Case Event Type", ChildComponent<CaseEventTypeChart>()),
                CardTabItem("Case Report Type", ChildComponent<CaseReportTypeChart>()))));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "col-md-8");
            builder.OpenComponent<SfCard>(11);
            builder.AddComponentParameter(12, "CssClass", "h-100 e-card-table im-upcoming-actions");
            builder.AddAttribute(13, "ChildContent", CardContentOf(contentBuilder =>
            {
                contentBuilder.OpenComponent<CardHeader>(0);
                contentBuilder.AddComponentParameter(1, "Title", "Upcoming Actions");
                contentBuilder.CloseComponent();
                contentBuilder.OpenComponent<ActionsTablePagedComponent>(2);
                contentBuilder.AddComponentParameter(3, "HasCases", true);
                contentBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "py-4");

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "spinner-container");
            builder.OpenComponent<SfSpinner>(18);
            builder.AddComponentParameter(19, "Size", "60");
            // The spinner stays visible until IsInitialised is true; the re-render that hides it
            // comes from the PropertyChanged handler.
            builder.AddComponentParameter(20, "Visible", !ViewModel.IsInitialised);
            builder.AddComponentParameter(21, "CssClass", "e-spin-overlay comet-spinner");
            builder.CloseComponent();
            builder.CloseElement();

            // Archived and Deleted reuse the cases table with a flag parameter and show only when
            // IsUserAdmin is true; All Cases passes no visibility, so TabItem's own default
            // applies.
            builder.AddContent(22, Tabs(
                CardTabItem("All Cases", ChildComponent<CasesTableComponent>(), "e-card-table"),
                CardTabItem("Archived Cases", FlaggedCasesTable("ArchivedTable"), "e-card-table", ViewModel.IsUserAdmin),
                CardTabItem("Deleted Cases", FlaggedCasesTable("DeletedTable"), "e-card-table", ViewModel.IsUserAdmin)));

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Wraps the items in an SfTab in argument order, which becomes the tab order. The
        /// Selecting callback is created with this component as receiver, so Blazor re-renders the
        /// page after the callback runs.
        /// </summary>
        private RenderFragment Tabs(params RenderFragment[] tabItems) => tabBuilder =>
        {
            tabBuilder.OpenComponent<SfTab>(0);
            tabBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(childBuilder =>
            {
                childBuilder.OpenComponent<TabEvents>(0);
                childBuilder.AddComponentParameter(1, "Selecting", EventCallback.Factory.Create<SelectingEventArgs>(this, SfUtility.DisableTabSwitchOnSwipe));
                childBuilder.CloseComponent();
                childBuilder.OpenComponent<TabItems>(2);
                childBuilder.AddAttribute(3, "ChildContent", (RenderFragment)(itemsBuilder =>
                {
                    foreach (var tabItem in tabItems)
                    {
                        // A single sequence number inside the loop is the usual Blazor pattern;
                        // repeated frames are told apart by position.
                        itemsBuilder.AddContent(0, tabItem);
                    }
                }));
                childBuilder.CloseComponent();
            }));
            tabBuilder.CloseComponent();
        };

        /// <summary>
        /// Emits one TabItem with plain-text header and the content inside an SfCard. A null
        /// visible or cardCssClass leaves that parameter unset rather than passing false or null,
        /// so the chart tabs, which pass neither, keep the Syncfusion defaults.
        /// </summary>
        private static RenderFragment CardTabItem(string header, RenderFragment content, string cardCssClass = null, bool? visible = null) => itemBuilder =>
        {
            itemBuilder.OpenComponent<TabItem>(0);
            if (visible.HasValue)
            {
                itemBuilder.AddComponentParameter(1, "Visible", visible.Value);
            }

            itemBuilder.AddAttribute(2, "HeaderTemplate", (RenderFragment)(headerBuilder => headerBuilder.AddContent(0, header)));
            itemBuilder.AddAttribute(3, "ContentTemplate", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenComponent<SfCard>(0);
                if (cardCssClass != null)
                {
                    contentBuilder.AddComponentParameter(1, "CssClass", cardCssClass);
                }

                contentBuilder.AddAttribute(2, "ChildContent", content);
                contentBuilder.CloseComponent();
            }));
            itemBuilder.CloseComponent();
        };

        private static RenderFragment CardContentOf(RenderFragment content) => contentBuilder =>
        {
            contentBuilder.OpenComponent<CardContent>(0);
            contentBuilder.AddAttribute(1, "ChildContent", content);
            contentBuilder.CloseComponent();
        };

        /// <summary>
        /// Renders TComponent with no parameters, as used for the three charts and the All Cases
        /// table.
        /// </summary>
        private static RenderFragment ChildComponent<TComponent>() where TComponent : Microsoft.AspNetCore.Components.IComponent => componentBuilder =>
        {
            componentBuilder.OpenComponent<TComponent>(0);
            componentBuilder.CloseComponent();
        };

        /// <summary>
        /// Sets the CasesTable parameter named by flagParameter to true. The name is only checked
        /// when rendering, and Blazor throws if CasesTable has no such parameter.
        /// </summary>
        private static RenderFragment FlaggedCasesTable(string flagParameter) => tableBuilder =>
        {
            tableBuilder.OpenComponent<CasesTableComponent>(0);
            tableBuilder.AddComponentParameter(1, flagParameter, true);
            tableBuilder.CloseComponent();
        };
    }
}
