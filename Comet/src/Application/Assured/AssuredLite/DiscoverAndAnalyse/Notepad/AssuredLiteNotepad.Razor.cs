/*
 * Renders the notepad page for one event: a spinner until the view model reports DataLoaded, then
 * a scrollable strip of finding tabs above a card that holds the root-map category tabs and the
 * category list. All state lives in the injected AssuredLiteNotepadViewModel. The component
 * subscribes to the view model's PropertyChanged before awaiting InitAsync, so each change
 * re-renders the page, and it passes EventId to InitAsync on first load and to ResetState on every
 * parameter pass. User actions go back as calls: a finding tab goes to FindingTabSelected and a
 * category tab to SetRootMapTab, and the results return through the view model's subscriptions.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using Comet.Application.Assured.AssuredLite.DiscoverAndAnalyse.Notepad.NotepadCategory;
using Comet.Application.CometLite.Services.Interfaces;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Application.Investigation.Spinner;
using Comet.Common.Enums;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.Investigation;
using Comet.Model.NotepadRootMap;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Components;
using Comet.Utility;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Navigations;
using Comet.Common.Enums.CometTabIndexEnum;

namespace Comet.Application.Assured.AssuredLite.DiscoverAndAnalyse.Notepad;

[Layout(typeof(Comet.Shared.MainLayout))]
public class AssuredLiteNotepad : ComponentBase, IDisposable
{
    [Parameter]
    public Guid EventId { get; set; }
    
    [Parameter]
    public bool IsEdit { get; set; }

    [Inject]
    private AssuredLiteNotepadViewModel ViewModel { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // DataLoaded is true only when the event id is non-empty, findings exist and the selected
        // category has root maps, so if any of these is empty the spinner stays.
        if (!ViewModel.DataLoaded)
        {
            builder.OpenComponent<InvestigationSpinner>(0);
            builder.CloseComponent();
            return;
        }

        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "assured-lite-notepad-tabs col-12");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "title-and-findings-container");
        builder.AddMarkupContent(5, "<h4 class=\"header-text assured-notepad-title\">COMET Notepad</h4>");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "sf-tab-container");
        // The tab contents come from RenderFindingTabs, which runs again on each render, so the
        // tab set follows CurrentFindings.
        builder.OpenComponent<SfTab>(8);
        builder.AddComponentParameter(9, "OverflowMode", OverflowMode.Scrollable);
        builder.AddAttribute(10, "ChildContent", (RenderFragment)RenderFindingTabs);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenComponent<SfCard>(11);
        builder.AddComponentParameter(12, "CssClass", "cfa-card comet-lite-notepad-card");
        builder.AddAttribute(13, "ChildContent", (RenderFragment)RenderNotepadCard);
        builder.CloseComponent();
    }

    private void RenderFindingTabs(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TabEvents>(0);
        builder.AddComponentParameter(1, "Selecting", EventCallback.Factory.Create<SelectingEventArgs>(this, args => SfUtility.DisableTabSwitchOnSwipe(args)));
        // FindingTabSelected looks up the finding by args.SelectedIndex in CurrentFindings. This
        // works because the tabs below are built from that same list in the same order: choosing
        // the second tab selects CurrentFindings[1].
        builder.AddComponentParameter(2, "Selected", EventCallback.Factory.Create<SelectEventArgs>(this, args => ViewModel.FindingTabSelected(args)));
        builder.CloseComponent();

        builder.OpenComponent<TabItems>(3);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(items =>
        {
            // Each pass of the loop reuses sequence numbers 5 to 9, and one TabItem is emitted per
            // finding.
            foreach (var finding in ViewModel.CurrentFindings)
            {
                items.OpenComponent<TabItem>(5);
                items.AddAttribute(6, "HeaderTemplate", (RenderFragment)(header =>
                {
                    header.OpenElement(7, "span");
                    // GetTabCssClass adds the selected class only to the tab whose id matches the
                    // view model's current finding id.
                    header.AddAttribute(8, "class", ViewModel.GetTabCssClass(finding.AuditSectionQuestionFindingId));
                    header.AddContent(9, finding.Name);
                    header.CloseElement();
                }));
                items.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    private void RenderNotepadCard(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CardContent>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<CometTabs>(2);
            // The highlighted tab follows RootMapTabIndex, which changes when the root-map service
            // emits a tab, not directly on click.
            content.AddComponentParameter(3, "CurrentTab", ViewModel.RootMapTabIndex);
            // A click calls SetRootMapTab, which forwards the index to the root-map service. The
            // view model's OnNextCurrentTab handler then updates RootMapTabIndex and refilters
            // NotepadRootMapsCategory for the category component below.
            content.AddComponentParameter(4, "TabSelected", EventCallback.Factory.Create<int>(this, tab => ViewModel.SetRootMapTab(tab)));
            content.CloseComponent();

            content.OpenComponent<AssuredLiteNotepadCategory>(5);
            content.AddComponentParameter(6, "NotepadRootMaps", ViewModel.NotepadRootMapsCategory);
            // This is the view model's copy of the id, which InitAsync and ResetState keep equal
            // to this component's parameter.
            content.AddComponentParameter(7, "EventId", ViewModel.EventId);
            content.AddComponentParameter(8, "IsEdit", IsEdit);
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        // InvokeAsync runs StateHasChanged on the renderer's context even when an observable
        // callback raised the event. Subscribing before InitAsync means changes raised during
        // initialisation already cause a render.
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };
        await ViewModel.InitAsync(EventId);

        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Blazor awaits OnInitializedAsync before this method runs, so the first call passes the same
    /// EventId that InitAsync stored, and the reload is skipped.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        // Runs after initialisation and on every parameter change; it reloads root maps only when
        // EventId differs and then recomputes DataLoaded.
        await ViewModel.ResetState(EventId);
        await base.OnParametersSetAsync();
    }

    /// <summary>
    /// Disposing the view model ends the observable subscriptions it holds.
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
        ViewModel.Dispose();
    }
}
