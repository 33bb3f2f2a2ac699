/*
 * Shows the audit reference files from ReferenceFilesTableViewModel.References in a sortable
 * Syncfusion grid with Name, Type and Upload Date columns and a Download button on each row. The
 * component re-renders on every PropertyChanged from the view model, subscribing before it awaits
 * InitAsync, and it disposes the view model when it is disposed itself. AddColumn builds the data
 * columns. The date and actions cells come from RenderFragment<object> templates that cast the row
 * context to AuditReferenceFileModel.
 */
using Comet.Application.Assured.AssuredLite.DiscoverAndAnalyse.ReferenceFilesTable;
using Comet.Common.Constants;
using Comet.Model.AuditReferenceFile;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Grids;

namespace Comet.Application.Assured.AssuredLite.DiscoverAndAnalyse.ReferenceFilesTable
{
    [Layout(typeof(Comet.Shared.MainLayout))]
    public class ReferenceFilesTable : ComponentBase, IDisposable
    {
        [Inject]
        private ReferenceFilesTableViewModel ViewModel { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<AuditReferenceFileModel>>(0);
            builder.AddComponentParameter(1, "DataSource", ViewModel.References);
            builder.AddComponentParameter(2, "AllowSorting", true);
            builder.AddComponentParameter(3, "Width", "100%");
            // Long cell text is cut off with an ellipsis instead of wrapping.
            builder.AddComponentParameter(4, "ClipMode", ClipMode.Ellipsis);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)RenderColumns);
            builder.CloseComponent();
        }

        private void RenderColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridColumns>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(columns =>
            {
                // A null template lets the grid show the Field value directly; only the date
                // column supplies its own template.
                AddColumn(columns, 2, "Name", "Name", null);
                AddColumn(columns, 3, "Type", "Type", null);
                // The column stays bound to Created while the template controls the displayed
                // text.
                AddColumn(columns, 4, "Created", "Upload Date", UploadDateTemplate);

                columns.OpenComponent<GridColumn>(5);
                columns.AddComponentParameter(6, "HeaderText", "Actions");
                columns.AddComponentParameter(7, "Width", "150");
                columns.AddAttribute(8, "Template", ActionsTemplate);
                columns.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private static void AddColumn(RenderTreeBuilder builder, int sequence, string field, string headerText, RenderFragment<object> template)
        {
            // Each column is wrapped in a region so its inner sequence numbers 0 to 5 can repeat
            // across calls, while the outer sequence 2, 3 or 4 keeps the calls apart.
            builder.OpenRegion(sequence);
            builder.OpenComponent<GridColumn>(0);
            builder.AddComponentParameter(1, "Field", field);
            builder.AddComponentParameter(2, "HeaderText", headerText);
            builder.AddComponentParameter(3, "TextAlign", TextAlign.Right);
            builder.AddComponentParameter(4, "Width", "120");
            // The Template attribute is added only when one is supplied; otherwise the grid
            // renders the bound field.
            if (template != null)
            {
                builder.AddAttribute(5, "Template", template);
            }
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Formats each row's Created value with FormatConstants.DateFormat.
        /// </summary>
        private RenderFragment<object> UploadDateTemplate => context => builder =>
            builder.AddContent(0, (context as AuditReferenceFileModel).Created.ToString(FormatConstants.DateFormat));

        private RenderFragment<object> ActionsTemplate => context => builder =>
        {
            // Each row's fragment captures its own document, so a click downloads that row's file
            // by its id, name and type.
            var document = context as AuditReferenceFileModel;
            builder.OpenElement(0, "div");
            builder.OpenComponent<SfButton>(1);
            builder.AddComponentParameter(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
            {
                await ViewModel.DownloadDocument(document.AuditReferenceFileId, document.Name, document.Type);
            }));
            builder.AddComponentParameter(3, "CssClass", "e-link document-action-btn");
            builder.AddComponentParameter(4, "IconCss", "far fa-download");
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content => content.AddContent(6, "Download")));
            builder.CloseComponent();
            builder.CloseElement();
        };

        protected override async Task OnInitializedAsync()
        {
            // InvokeAsync runs the re-render on the renderer's context, whatever thread raised the
            // event.
            ViewModel.PropertyChanged += async (sender, e) =>
            {
                await InvokeAsync(StateHasChanged);
            };
            await ViewModel.InitAsync();
        }

        public void Dispose()
        {
            // The view model's disposal is tied to this component's disposal.
            GC.SuppressFinalize(this);
            ViewModel.Dispose();
        }
    }
}
