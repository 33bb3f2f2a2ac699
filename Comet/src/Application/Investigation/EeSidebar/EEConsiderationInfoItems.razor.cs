/*
 * Renders a fixed-height container holding a Syncfusion grid bound to InfoItemNotes, with one
 * wrapping column. Each row's cell shows the note's item details followed by a colon, then the
 * note text in a second block below it.
 */
using Comet.Model.ExtensionInfoItemNote;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Grids;
using System.Collections.Generic;

namespace Comet.Application.Investigation.EeSidebar;

[Layout(typeof(MainLayout))]
public class EEConsiderationInfoItems : ComponentBase
{
    /// <summary>
    /// Passed unchanged to the grid as its DataSource, so the grid's rows are these note models.
    /// </summary>
    [Parameter]
    public List<ExtensionInfoItemNoteModel> InfoItemNotes { get; set; }

    /// <summary>
    /// The sequence numbers are fixed literals so the renderer can match frames between renders
    /// when it diffs them.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "expert-extensions-h600");
        builder.OpenComponent<SfGrid<ExtensionInfoItemNoteModel>>(2);
        builder.AddComponentParameter(3, "DataSource", InfoItemNotes);
        builder.AddComponentParameter(4, "AllowTextWrap", true);
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(grid =>
        {
            grid.OpenComponent<GridColumns>(6);
            grid.AddComponentParameter(7, "ChildContent", (RenderFragment)(columns =>
            {
                columns.OpenComponent<GridColumn>(8);
                columns.AddComponentParameter(9, "HeaderText", Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.Guidance);
                columns.AddComponentParameter(10, "TextAlign", TextAlign.Right);
                // The grid hands each row to the template as object, so it is cast back to the
                // note model below.
                columns.AddComponentParameter(11, "Template", (RenderFragment<object>)(context => cell =>
                {
                    var note = context as ExtensionInfoItemNoteModel;
                    cell.OpenElement(12, "div");
                    cell.AddAttribute(13, "class", "witness-interview-question");
                    // The item details and the trailing colon go into the question block; the note
                    // text goes into the answer block that follows.
                    cell.AddContent(14, note.ExtensionInfoItem.Details);
                    cell.AddContent(15, ":");
                    cell.CloseElement();
                    cell.OpenElement(16, "div");
                    cell.AddAttribute(17, "class", "witness-interview-answer");
                    cell.AddContent(18, note.Notes);
                    cell.CloseElement();
                }));
                columns.CloseComponent();
            }));
            grid.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
