// The type-inference helpers that the Razor compiler writes beside a component's generated code;
// QuestionDialog is written as that generated code and calls them for its generic components.
namespace __Blazor.Comet.Application.Assured.QuestionModal.QuestionDialog
{
    internal static class TypeInference
    {
        /// <summary>
        /// Infers TValue from the field expression and forwards to the shared helper, so each
        /// validation message is typed to its field; _1 to _3 do the same.
        /// </summary>
        public static void CreateValidationMessage_0<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq,
            int __seq0, global::System.Linq.Expressions.Expression<global::System.Func<TValue>> __arg0) =>
            CreateValidationMessage(__builder, seq, __seq0, __arg0);

        public static void CreateValidationMessage_1<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq,
            int __seq0, global::System.Linq.Expressions.Expression<global::System.Func<TValue>> __arg0) =>
            CreateValidationMessage(__builder, seq, __seq0, __arg0);

        public static void CreateValidationMessage_2<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq,
            int __seq0, global::System.Linq.Expressions.Expression<global::System.Func<TValue>> __arg0) =>
            CreateValidationMessage(__builder, seq, __seq0, __arg0);

        public static void CreateValidationMessage_3<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq,
            int __seq0, global::System.Linq.Expressions.Expression<global::System.Func<TValue>> __arg0) =>
            CreateValidationMessage(__builder, seq, __seq0, __arg0);

        /// <summary>
        /// Each __seqN is the render-tree sequence number for the matching __argN, supplied by the
        /// caller so the frames keep stable positions between renders.
        /// </summary>
        public static void CreateSfCheckBox_4<TChecked>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq,
            int __seq0, global::System.Boolean __arg0,
            int __seq1, global::System.String __arg1,
            int __seq2, global::Syncfusion.Blazor.Buttons.LabelPosition __arg2,
            int __seq3, global::System.Object __arg3,
            int __seq4, TChecked __arg4,
            int __seq5, global::Microsoft.AspNetCore.Components.EventCallback<TChecked> __arg5,
            int __seq6, global::System.Linq.Expressions.Expression<global::System.Func<TChecked>> __arg6)
        {
            // SfCheckBox takes its type from TChecked, which the checked value, its change
            // callback and its expression must share.
            __builder.OpenComponent<global::Syncfusion.Blazor.Buttons.SfCheckBox<TChecked>>(seq);
            // Disabled, Label and LabelPosition are plain settings; the caller decides whether the
            // box can be changed and where its text sits.
            __builder.AddComponentParameter(__seq0, "Disabled", __arg0);
            __builder.AddComponentParameter(__seq1, "Label", __arg1);
            __builder.AddComponentParameter(__seq2, "LabelPosition", __arg2);
            // onchange is added as an attribute with an untyped object value rather than a typed
            // parameter, so nothing here checks that it is a handler.
            __builder.AddAttribute(__seq3, "onchange", __arg3);
            // Checked, CheckedChanged and CheckedExpression form the binding: the current value,
            // the callback that stores a new one, and the expression validation uses to find the
            // field.
            __builder.AddComponentParameter(__seq4, "Checked", __arg4);
            __builder.AddComponentParameter(__seq5, "CheckedChanged", __arg5);
            __builder.AddComponentParameter(__seq6, "CheckedExpression", __arg6);
            __builder.CloseComponent();
        }

        private static void CreateValidationMessage<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq,
            int __seq0, global::System.Linq.Expressions.Expression<global::System.Func<TValue>> __arg0)
        {
            // The message lists only errors recorded against the field named by For in the
            // cascaded EditContext.
            __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.ValidationMessage<TValue>>(seq);
            __builder.AddComponentParameter(__seq0, "For", __arg0);
            __builder.CloseComponent();
        }
    }
}
