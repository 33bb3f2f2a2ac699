/*
 * Renders the detail card for the current audit finding, built in code from the view model.
 * Nothing is rendered until the view model reports details. Then a card shows four half-width
 * summary fields and four full-width text fields, followed by a tab strip. The tabs host the
 * reference files table, the attachments table and the shared actions table; the actions table is
 * fed the action entities of the view model's current finding. OnInitialized wires PropertyChanged
 * to a re-render and starts the view model's subscription, and Dispose disposes the view model.
 */
using Comet.Model.Action;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Navigations;
using System;
using System.Linq;
using ActionsTableComponent = Comet.Shared.Components.ActionsTable.ActionsTable;
using AttachmentsTableComponent = Comet.Application.Assured.AssuredLite.AttachmentsTable.AttachmentsTable;
using ReferenceFilesTableComponent = Comet.Application.Assured.AssuredLite.DiscoverAndAnalyse.ReferenceFilesTable.ReferenceFilesTable;

namespace Comet.Application.Assured.AssuredLite.DiscoverAndAnalyse.AuditFindingDetails;

[Layout(typeof(Shared.MainLayout))]
public class AuditFindingDetails : ComponentBase, IDisposable
{
    [Inject]private AuditFindingDetailsViewModel ViewModel { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The early return leaves the render tree empty, so the component produces no markup while
        // details are missing or still loading.
        if (!ViewModel.HasFindingsDetails)
        {
            return;
        }

        builder.OpenElement(0, "div");
        builder.OpenComponent<SfCard>(1);
        builder.AddAttribute(2, "CssClass", "root-map-card");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(cardBuilder =>
        {
            cardBuilder.OpenComponent<CardContent>(0);
            cardBuilder.AddAttribute(1, "ChildContent", (RenderFragment)BuildCardContent);
            cardBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildCardContent(RenderTreeBuilder builder)
    {
        // Read once per render; all eight fields below come from this same details object.
        var details = ViewModel.FindingDetails;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row mt-2");
        BuildDetail(builder, 2, "col-md-6", "Audit Reference Number", details.AuditReferenceNumber);
        BuildDetail(builder, 3, "col-md-6", "Lead Auditor", details.LeadAuditor);
        BuildDetail(builder, 4, "col-md-6", "Finding Type", details.FindingType);
        BuildDetail(builder, 5, "col-md-6", "Finding Score", details.FindingScoreName);
        // This full-width column nests inside the row div, so the four details that follow stack
        // vertically beneath the two-column summary.
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "col-md-12");
        BuildDetail(builder, 8, null, "Question", details.Question);
        BuildDetail(builder, 9, null, "Audit Sample", details.AuditSample);
        BuildDetail(builder, 10, null, "Auditors Commentary", details.AuditorsCommentary);
        BuildDetail(builder, 11, null, "Issue Identified", details.IssueIdentified);
        builder.CloseElement();
        builder.CloseElement();

        // The tab strip is opened after the row closes, so it sits beside the row at the top level
        // of the card content.
        builder.OpenComponent<SfTab>(12);
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(tabBuilder =>
        {
            tabBuilder.OpenComponent<TabItems>(0);
            tabBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(itemsBuilder =>
            {
                BuildTabItem(itemsBuilder, 0, "Reference Files", content =>
                {
                    content.OpenComponent<ReferenceFilesTableComponent>(0);
                    content.CloseComponent();
                });
                BuildTabItem(itemsBuilder, 1, "Attachments", content =>
                {
                    content.OpenComponent<AttachmentsTableComponent>(0);
                    content.CloseComponent();
                });
                BuildTabItem(itemsBuilder, 2, "Actions", content =>
                {
                    content.OpenComponent<ActionsTableComponent>(0);
                    // The projection builds a new list on every render, so the actions table
                    // receives a fresh list reference each time this card re-renders.
                    content.AddAttribute(1, "Actions", ViewModel.Finding.AssuredActions.Select(x => x.ActionEntity).ToList());
                    content.AddAttribute(2, "HasAudits", true);
                    content.CloseComponent();
                });
            }));
            tabBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Emits a label-and-value pair inside a region, so callers pass only their own sequence
    /// number. A null cssClass omits the class attribute entirely rather than rendering an empty
    /// one.
    /// </summary>
    private static void BuildDetail(RenderTreeBuilder builder, int sequence, string cssClass, string label, object value)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        if (cssClass is not null)
        {
            builder.AddAttribute(1, "class", cssClass);
        }
        builder.OpenElement(2, "b");
        builder.AddContent(3, label);
        builder.CloseElement();
        builder.OpenElement(4, "p");
        // AddContent with an object renders the value's text form, and a null value renders as
        // empty text.
        builder.AddContent(5, value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    private static void BuildTabItem(RenderTreeBuilder builder, int sequence, string header, RenderFragment content)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<TabItem>(0);
        builder.AddAttribute(1, "HeaderTemplate", (RenderFragment)(headerBuilder => headerBuilder.AddContent(0, header)));
        builder.AddAttribute(2, "ContentTemplate", content);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    protected override void OnInitialized()
    {
        // InvokeAsync schedules StateHasChanged on the renderer's context, because notifications
        // can arrive from the view model's async continuations. The returned task is not awaited.
        ViewModel.PropertyChanged += (sender, e) => { InvokeAsync(StateHasChanged); };
        // Init only subscribes, so the first render may be empty until the details fetch
        // completes.
        ViewModel.Init();
    }
    public void Dispose()
    {
        GC.SuppressFinalize(this);

        ViewModel.Dispose();
    }
}
