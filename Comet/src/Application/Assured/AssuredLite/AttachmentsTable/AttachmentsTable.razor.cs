/*
 * Renders a paged Syncfusion grid of finding documents, built directly in code. The grid's data
 * source is the view model's FindingDocuments list. Two text columns show Name and Type, and a
 * templated Actions column renders a download button per row that calls back into the view model.
 * OnInitializedAsync hooks the view model's PropertyChanged to a re-render before starting its
 * initialisation, and Dispose disposes the view model in turn.
 */
using Comet.Model.AuditSectionQuestionFindingDocument;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Threading.Tasks;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Grids;

namespace Comet.Application.Assured.AssuredLite.AttachmentsTable;


[Layout(typeof(Shared.MainLayout))]
public class AttachmentsTable : ComponentBase, IDisposable
{
    [Inject] private AttachmentsTableViewModel ViewModel { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SfGrid<AuditSectionQuestionFindingDocumentModel>>(0);
        // The list is read on every render, so when the view model replaces it, the grid receives
        // the new reference on the next render triggered by PropertyChanged.
        builder.AddAttribute(1, "DataSource", ViewModel.FindingDocuments);
        builder.AddAttribute(2, "AllowPaging", true);
        builder.AddAttribute(3, "Width", "100%");
        builder.AddAttribute(4, "ClipMode", ClipMode.Ellipsis);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildColumns);
        builder.CloseComponent();
    }

    private void BuildColumns(RenderTreeBuilder builder)
    {
        builder.OpenComponent<GridColumns>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(columns =>
        {
            BuildTextColumn(columns, 0, "Name");
            BuildTextColumn(columns, 1, "Type");
            columns.OpenComponent<GridColumn>(2);
            columns.AddAttribute(3, "HeaderText", "Actions");
            columns.AddAttribute(4, "Width", "150");
            // The grid hands each row to the template as object. It is cast back to the document
            // model so the button can capture that row's id, name and type.
            columns.AddAttribute(5, "Template", (RenderFragment<object>)(context => BuildDownloadButton(context as AuditSectionQuestionFindingDocumentModel)));
            columns.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private static void BuildTextColumn(RenderTreeBuilder builder, int sequence, string field)
    {
        // Wrapping each column in a region gives it its own sequence-number scope. Both calls can
        // then reuse sequences 0 to 4 internally without clashing with the outer sequences.
        builder.OpenRegion(sequence);
        builder.OpenComponent<GridColumn>(0);
        builder.AddAttribute(1, "Field", field);
        builder.AddAttribute(2, "HeaderText", field);
        builder.AddAttribute(3, "TextAlign", TextAlign.Right);
        builder.AddAttribute(4, "Width", "120");
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private RenderFragment BuildDownloadButton(AuditSectionQuestionFindingDocumentModel document) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.OpenComponent<SfButton>(1);
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
            () => ViewModel.DownloadDocument(document.AuditSectionQuestionFindingDocumentId, document.Name, document.Type)));
        builder.AddAttribute(3, "CssClass", "e-link document-action-btn");
        builder.AddAttribute(4, "IconCss", "far fa-download");
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Download")));
        builder.CloseComponent();
        builder.CloseElement();
    };

    protected override async Task OnInitializedAsync()
    {
        // Subscribed before InitAsync so that property changes raised during initialisation
        // already cause a re-render. InvokeAsync moves StateHasChanged onto the renderer's
        // context, since the change may be raised from another thread.
        ViewModel.PropertyChanged += async (sender, e) => { await InvokeAsync(StateHasChanged); };
        await ViewModel.InitAsync();
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);

        ViewModel.Dispose();
    }
}
