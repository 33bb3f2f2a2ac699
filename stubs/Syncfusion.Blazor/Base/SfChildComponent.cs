// Stands in for the Syncfusion Blazor base of nested setting components (a child tag that hands itself to the component around it).
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor
{
    /// <summary>
    /// A component placed inside a parent that cascades itself (as <typeparamref name="TParent"/>).
    /// OnInitialized calls <see cref="Register"/> with that parent, Dispose calls <see cref="Unregister"/>.
    /// Renders nothing unless the subclass overrides BuildRenderTree.
    /// </summary>
    public abstract class SfChildComponent<TParent> : ComponentBase, IDisposable where TParent : class
    {
        [CascadingParameter]
        internal TParent Parent { get; set; }

        protected override void OnInitialized()
        {
            if (this.Parent != null)
            {
                this.Register(this.Parent);
            }
        }

        protected abstract void Register(TParent parent);

        protected virtual void Unregister(TParent parent)
        {
        }

        public void Dispose()
        {
            if (this.Parent != null)
            {
                this.Unregister(this.Parent);
            }
        }
    }
}
