// The type-inference helper that the Razor compiler writes beside a component's generated code;
// QuestionFindingTabItem is written as that generated code and calls it for its generic grid.
namespace __Blazor.Comet.Application.Assured.QuestionFindingSideBar.QuestionFindingTabItem
{
    internal static class TypeInference
    {
        public static void CreateSfGrid_0<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq,
            int __seq0, global::System.Collections.Generic.IEnumerable<TValue> __arg0,
            int __seq1, global::System.Boolean __arg1,
            int __seq2, global::Microsoft.AspNetCore.Components.RenderFragment __arg2)
        {
            __builder.OpenComponent<global::Syncfusion.Blazor.Grids.SfGrid<TValue>>(seq);
            __builder.AddComponentParameter(__seq0, "DataSource", __arg0);
            __builder.AddComponentParameter(__seq1, "AllowPaging", __arg1);
            __builder.AddComponentParameter(__seq2, "ChildContent", __arg2);
            __builder.CloseComponent();
        }
    }
}
