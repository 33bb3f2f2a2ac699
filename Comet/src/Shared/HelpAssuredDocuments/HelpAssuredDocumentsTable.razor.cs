/*
 * Shows the view model's assured documents in a grid that pages, sorts and filters, with a spinner
 * shown until they load. On initialization it subscribes to PropertyChanged and then awaits
 * InitAsync, and each change triggers a re-render. The first render shows the spinner, and a later
 * AssuredDocsLoaded change swaps in the card and grid. Each name cell is a link that asks the view
 * model to download that document.
 */
using Comet.Model.Models.Document;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Spinner;

namespace Comet.Shared.HelpAssuredDocuments;

public class HelpAssuredDocumentsTable : ComponentBase
{
    [Inject]
    private HelpAssuredDocumentsTableViewModel ViewModel { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // The handler is subscribed before InitAsync so that changes raised during loading
        // re-render too, and InvokeAsync runs StateHasChanged on the renderer's context whichever
        // thread raised the event.
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };

        await ViewModel.InitAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!ViewModel.AssuredDocsLoaded)
        {
            // The spinner and the card use distinct sequence numbers (0-2 and 3-5), so the diff
            // treats them as separate branches.
            builder.OpenComponent<SfSpinner>(0);
            builder.AddComponentParameter(1, "Size", "60");
            builder.AddComponentParameter(2, "Visible", true);
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<SfCard>(3);
        builder.AddComponentParameter(4, "CssClass", "e-card-table");
        builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildCardContent);
        builder.CloseComponent();
    }

    private void BuildCardContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CardHeader>(0);
        builder.CloseComponent();

        builder.OpenComponent<SfGrid<DocumentModel>>(1);
        // Bound to a loaded collection, so paging, sorting, filtering and search run in the grid
        // over rows already in memory.
        builder.AddComponentParameter(2, "DataSource", ViewModel.AssuredDocuments);
        builder.AddComponentParameter(3, "AllowPaging", true);
        builder.AddComponentParameter(4, "AllowSorting", true);
        builder.AddComponentParameter(5, "AllowFiltering", true);
        builder.AddComponentParameter(6, "AllowTextWrap", true);
        builder.AddComponentParameter(7, "ClipMode", ClipMode.Ellipsis);
        builder.AddComponentParameter(8, "Width", "100%");
        builder.AddComponentParameter(9, "Toolbar", new List<string> { "Search" });
        builder.AddAttribute(10, "ChildContent", (RenderFragment)BuildGridContent);
        builder.CloseComponent();
    }

    private void BuildGridContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<GridFilterSettings>(0);
        builder.AddComponentParameter(1, "Type", Syncfusion.Blazor.Grids.FilterType.Menu);
        builder.CloseComponent();

        builder.OpenComponent<GridTextWrapSettings>(2);
        builder.AddComponentParameter(3, "WrapMode", WrapMode.Both);
        builder.CloseComponent();

        builder.OpenComponent<GridPageSettings>(4);
        // Five rows per page.
        builder.AddComponentParameter(5, "PageSize", 5);
        builder.CloseComponent();

        builder.OpenComponent<GridColumns>(6);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)BuildColumns);
        builder.CloseComponent();
    }

    private void BuildColumns(RenderTreeBuilder builder)
    {
        builder.OpenComponent<GridColumn>(0);
        builder.AddComponentParameter(1, "HeaderText", Resources.Common.Common.Name);
        builder.AddComponentParameter(2, "Field", "Name");
        builder.AddAttribute(3, "Template", (RenderFragment<object>)(context => nameBuilder =>
        {
            // The grid is typed to DocumentModel, so each row context is one, and the captured
            // document fixes the id, name and type that the click downloads.
            var document = context as DocumentModel;
            nameBuilder.OpenElement(0, "a");
            nameBuilder.AddAttribute(1, "class", "primary-link");
            nameBuilder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                () => ViewModel.DownloadDocument(document.DocumentId, document.Name, document.Type)));
            nameBuilder.AddContent(3, document.Name);
            nameBuilder.CloseElement();
        }));
        builder.CloseComponent();
    }
}
