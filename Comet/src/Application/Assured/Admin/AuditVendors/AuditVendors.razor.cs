/*
 * Code-behind for the audit vendor admin page, served at two routes: it re-renders whenever its
 * injected view model reports a property change, starts that view model's loading, and disposes
 * the view model along with the component.
 */
using System;
using System.Threading.Tasks;
using Comet.Common;
using Comet.Common.Permissions;
using Comet.Shared;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Assured.Admin.AuditVendors
{
    [HasPermission(AssuredPermissions.AdminModule)]
    [Layout(typeof(AdminLayout))]
    [Route("/assured/admin/auditvendors")]
    [Route("/admin/auditvendors")]
    public partial class AuditVendors : IDisposable
    {
        protected override async Task OnInitializedAsync()
        {
            // The handler is attached before InitAsync runs, so vendors delivered during loading
            // also trigger a render.
            this.ViewModel.PropertyChanged += (async (sender, e) =>
            {
                await this.InvokeAsync(this.StateHasChanged);
            });

            await this.ViewModel.InitAsync();
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            this.ViewModel.Dispose();
        }

        [Inject]
        private AuditVendorsViewModel ViewModel { get; set; }
    }
}
