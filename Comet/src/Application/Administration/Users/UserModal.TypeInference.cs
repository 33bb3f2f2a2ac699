/*
 * Holds static helpers that open UserModal's generic components with their type argument inferred
 * from the values passed. Each helper takes the caller's render-tree sequence numbers and values,
 * opens the component, adds its parameters and closes it in one step. The numbered validation
 * helpers all forward to one private method, while the check box and grid helpers write their own
 * frames.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Grids;

namespace __Blazor.Comet.Application.Administration.Users.UserModal
{
    /// <summary>
    /// The generic components of the user dialog, opened with the type each call names, as
    /// UserModal's render tree calls them.
    /// </summary>
    internal static class TypeInference
    {
        /// <summary>
        /// TValue is taken from the For expression, so the message component's type matches the
        /// field it watches; _1 to _5 do the same for other fields.
        /// </summary>
        public static void CreateValidationMessage_0<TValue>(RenderTreeBuilder builder, int seq, int forSeq, Expression<Func<TValue>> @for) =>
            CreateValidationMessage(builder, seq, forSeq, @for);

        public static void CreateValidationMessage_1<TValue>(RenderTreeBuilder builder, int seq, int forSeq, Expression<Func<TValue>> @for) =>
            CreateValidationMessage(builder, seq, forSeq, @for);

        public static void CreateValidationMessage_2<TValue>(RenderTreeBuilder builder, int seq, int forSeq, Expression<Func<TValue>> @for) =>
            CreateValidationMessage(builder, seq, forSeq, @for);

        public static void CreateValidationMessage_3<TValue>(RenderTreeBuilder builder, int seq, int forSeq, Expression<Func<TValue>> @for) =>
            CreateValidationMessage(builder, seq, forSeq, @for);

        public static void CreateValidationMessage_4<TValue>(RenderTreeBuilder builder, int seq, int forSeq, Expression<Func<TValue>> @for) =>
            CreateValidationMessage(builder, seq, forSeq, @for);

        public static void CreateValidationMessage_5<TValue>(RenderTreeBuilder builder, int seq, int forSeq, Expression<Func<TValue>> @for) =>
            CreateValidationMessage(builder, seq, forSeq, @for);

        public static void CreateSfCheckBox_6<TChecked>(RenderTreeBuilder builder, int seq, int labelSeq, string label, int checkedSeq, TChecked @checked,
            int checkedChangedSeq, EventCallback<TChecked> checkedChanged, int checkedExpressionSeq, Expression<Func<TChecked>> checkedExpression)
        {
            // The check box type follows TChecked, inferred from the checked value, its callback
            // and its expression, which must all agree on one type.
            builder.OpenComponent<SfCheckBox<TChecked>>(seq);
            builder.AddComponentParameter(labelSeq, "Label", label);
            // Checked, CheckedChanged and CheckedExpression together give two-way binding: the
            // value shown, the callback that writes the new value back, and the expression that
            // lets validation find the bound field.
            builder.AddComponentParameter(checkedSeq, "Checked", @checked);
            builder.AddComponentParameter(checkedChangedSeq, "CheckedChanged", checkedChanged);
            builder.AddComponentParameter(checkedExpressionSeq, "CheckedExpression", checkedExpression);
            builder.CloseComponent();
        }

        /// <summary>The login grid: its rows, paged and sortable, with the given settings and columns.</summary>
        public static void CreateSfGrid_7<TValue>(RenderTreeBuilder builder, int seq, int dataSourceSeq, IEnumerable<TValue> dataSource, int allowPagingSeq, bool allowPaging,
            int allowSortingSeq, bool allowSorting, int childContentSeq, RenderFragment childContent)
        {
            builder.OpenComponent<SfGrid<TValue>>(seq);
            // The grid's row type is the element type of dataSource; paging and sorting are on
            // only when the caller passes true.
            builder.AddComponentParameter(dataSourceSeq, "DataSource", dataSource);
            builder.AddComponentParameter(allowPagingSeq, "AllowPaging", allowPaging);
            builder.AddComponentParameter(allowSortingSeq, "AllowSorting", allowSorting);
            builder.AddComponentParameter(childContentSeq, "ChildContent", childContent);
            builder.CloseComponent();
        }

        private static void CreateValidationMessage<TValue>(RenderTreeBuilder builder, int seq, int forSeq, Expression<Func<TValue>> @for)
        {
            // ValidationMessage shows the messages for the field in For and needs a cascaded
            // EditContext, so these helpers only work inside a form.
            builder.OpenComponent<ValidationMessage<TValue>>(seq);
            builder.AddComponentParameter(forSeq, "For", @for);
            builder.CloseComponent();
        }
    }
}
