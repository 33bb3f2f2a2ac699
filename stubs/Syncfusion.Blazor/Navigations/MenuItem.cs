// Stands in for the Syncfusion Blazor MenuItem: one entry (id, text) of the menu around it, and the item handed to ItemSelected.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Navigations
{
    internal interface IMenuHost
    {
        void AddItem(MenuItem item);

        void RemoveItem(MenuItem item);
    }

    public class MenuItem : ComponentBase, IDisposable
    {
        [CascadingParameter]
        internal IMenuHost Host { get; set; }

        [Parameter]
        public string Id { get; set; }

        [Parameter]
        public string Text { get; set; }

        [Parameter]
        public bool Disabled { get; set; }

        protected override void OnInitialized() => this.Host?.AddItem(this);

        public void Dispose() => this.Host?.RemoveItem(this);
    }
}
