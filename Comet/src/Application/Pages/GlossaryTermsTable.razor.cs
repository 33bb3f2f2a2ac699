/*
 * Shows the GlossaryTerms parameter in a Syncfusion grid inside a card. The grid has paging,
 * sorting, menu filtering, a search toolbar and wrapped text, and two right-aligned columns for
 * term and description. The component declares no route, so it only appears when a parent renders
 * it and supplies the terms. It holds no state of its own: each render passes the current
 * parameter straight through as the grid's DataSource.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Grids;
using Comet.Model.Models.GlossaryTerm;
using Comet.Shared;

namespace Comet.Application.Pages;

[Layout(typeof(MainLayout))]
public class GlossaryTermsTable : ComponentBase
{
    /// <summary>
    /// The collection is handed to the grid as given, with no copy or filtering here; searching,
    /// sorting, filtering and paging all happen inside the grid.
    /// </summary>
    [Parameter]
    public IEnumerable<GlossaryTermModel> GlossaryTerms { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SfCard>(0);
        builder.AddComponentParameter(1, "CssClass", "e-card-table");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(card =>
        {
            // The header is opened with no parameters, so the card gets an empty header region
            // above the grid.
            card.OpenComponent<CardHeader>(3);
            card.CloseComponent();

            card.OpenComponent<SfGrid<GlossaryTermModel>>(4);
            card.AddComponentParameter(5, "DataSource", GlossaryTerms);
            card.AddComponentParameter(6, "AllowPaging", true);
            card.AddComponentParameter(7, "AllowSorting", true);
            card.AddComponentParameter(8, "AllowFiltering", true);
            card.AddComponentParameter(9, "AllowTextWrap", true);
            // Ellipsis clipping sits alongside AllowTextWrap. WrapMode.Both below wraps both
            // header and content cells, so long descriptions grow the row instead of being cut
            // off.
            card.AddComponentParameter(10, "ClipMode", ClipMode.Ellipsis);
            card.AddComponentParameter(11, "Height", "100%");
            card.AddComponentParameter(12, "Toolbar", new List<string> { "Search" });
            card.AddAttribute(13, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<GridFilterSettings>(14);
                grid.AddComponentParameter(15, "Type", Syncfusion.Blazor.Grids.FilterType.Menu);
                grid.CloseComponent();

                grid.OpenComponent<GridTextWrapSettings>(16);
                grid.AddComponentParameter(17, "WrapMode", WrapMode.Both);
                grid.CloseComponent();

                grid.OpenComponent<GridPageSettings>(18);
                // With five rows per page, 12 terms show as three pages of 5, 5 and 2.
                grid.AddComponentParameter(19, "PageSize", 5);
                grid.CloseComponent();

                grid.OpenComponent<GridColumns>(20);
                grid.AddAttribute(21, "ChildContent", (RenderFragment)(columns =>
                {
                    columns.OpenComponent<GridColumn>(22);
                    // The grid binds columns by property name, so these strings must match
                    // GlossaryTermModel's property names exactly or the column renders empty.
                    columns.AddComponentParameter(23, "Field", "Term");
                    columns.AddComponentParameter(24, "HeaderText", "Term");
                    columns.AddComponentParameter(25, "TextAlign", TextAlign.Right);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(26);
                    columns.AddComponentParameter(27, "Field", "Description");
                    columns.AddComponentParameter(28, "HeaderText", "Description");
                    columns.AddComponentParameter(29, "TextAlign", TextAlign.Right);
                    columns.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
