// Stands in for the Syncfusion Blazor DataAdaptor: a component placed inside SfDataManager whose ReadAsync serves every read.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Data
{
    public abstract class DataAdaptor : ComponentBase
    {
        [CascadingParameter]
        internal SfDataManager DataManager { get; set; }

        protected override void OnInitialized()
        {
            this.DataManager?.SetAdaptor(this);
        }

        /// <summary>
        /// Answers one read: a <see cref="DataResult"/> (rows and total) when
        /// <see cref="DataManagerRequest.RequiresCounts"/> is set, otherwise the rows.
        /// </summary>
        public virtual Task<object> ReadAsync(DataManagerRequest dataManagerRequest, string additionalParam = null) =>
            Task.FromResult<object>(null);
    }
}
