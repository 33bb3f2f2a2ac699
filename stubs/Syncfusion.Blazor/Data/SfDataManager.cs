// Stands in for the Syncfusion Blazor SfDataManager component: hands each read of its data-bound parent to its adaptor.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Data
{
    public class SfDataManager : ComponentBase, IDisposable
    {
        [CascadingParameter]
        internal IDataManagerHost Host { get; set; }

        [Parameter]
        public Adaptors Adaptor { get; set; }

        /// <summary>Holds the DataAdaptor component for <see cref="Adaptors.CustomAdaptor"/>.</summary>
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        internal DataAdaptor CustomAdaptor { get; private set; }

        protected override void OnInitialized()
        {
            this.Host?.SetDataManager(this);
        }

        internal void SetAdaptor(DataAdaptor adaptor)
        {
            this.CustomAdaptor = adaptor;
            this.Host?.SetDataManager(this);
        }

        /// <summary>The adaptor's answer: a DataResult when counts are asked for, else the rows; null without an adaptor.</summary>
        internal Task<object> ReadAsync(DataManagerRequest request) =>
            this.CustomAdaptor == null ? Task.FromResult<object>(null) : this.CustomAdaptor.ReadAsync(request);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<SfDataManager>>(0);
            builder.AddComponentParameter(1, "Value", this);
            builder.AddComponentParameter(2, "IsFixed", true);
            builder.AddComponentParameter(3, "ChildContent", this.ChildContent);
            builder.CloseComponent();
        }

        public void Dispose()
        {
            this.CustomAdaptor = null;
        }
    }
}
