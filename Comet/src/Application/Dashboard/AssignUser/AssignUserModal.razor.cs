/*
 * Lets the user pick a person to assign to an investigation from a modal dialog. The component
 * subscribes to the view model's property changes so each change re-renders it, then hands the
 * view model the investigation row and the dialog reference. InitAsync loads the candidate users
 * for the investigation's location and type, with IsLoading set while the load runs. AssignUser
 * sends the chosen user id to the dashboard service and closes the dialog, so it needs InitAsync
 * to have run first.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Comet.Application.Dashboard.Services.Interface;
using Comet.Blazor.Common;
using Comet.Common;
using Comet.DialogSystem;
using Comet.Model.Investigation;
using Comet.Model.Models.User;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Navigations;

namespace Comet.Application.Dashboard.AssignUser
{
    public partial class AssignUserModal
    {
        [Parameter]
        public ModalDialogReference ModalDialogReference { get; set; }

        [Parameter]
        public InvestigationTableRowModel Investigation { get; set; }

        [Inject]
        private AssignUserModalViewModel ViewModel { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Subscribing before InitAsync lets the IsLoading changes made during loading reach
            // the UI, and InvokeAsync runs StateHasChanged on the renderer's context when a change
            // fires from an awaited continuation.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
            await ViewModel.InitAsync(Investigation, ModalDialogReference);
        }
    }

    public class AssignUserModalViewModel : ViewModelBase
    {
        private readonly IDashboardUiService dashboardUiService;
        private readonly ILookupUiService lookupUiService;
        private InvestigationTableRowModel investigation;

        private Guid? userId;
        private List<ModalUserModel> users;
        private bool isLoading;
        private ModalDialogReference dialog;

        public AssignUserModalViewModel(IDashboardUiService dashboardUiService,
            ILookupUiService lookupUiService)
        {
            this.dashboardUiService = dashboardUiService;
            this.lookupUiService = lookupUiService;
        }

        public Guid? UserId
        {
            get => userId;
            set => SetValue(ref userId, value);
        }

        public List<ModalUserModel> Users
        {
            get => users;
            set => SetValue(ref users, value);
        }

        public bool IsLoading
        {
            get => isLoading;
            set => SetValue(ref isLoading, value);
        }

        public async Task InitAsync(InvestigationTableRowModel investigation, 
            ModalDialogReference dialog)
        {
            IsLoading = true;
            this.investigation = investigation;
            this.dialog = dialog;
            await GetFilteredUsers();
            IsLoading = false;
        }

        private async Task GetFilteredUsers()
        {
            var result = await lookupUiService.GetInvestigationModalUsersAsync(investigation.LocationId, 
                investigation.Type, null);
            // A null result becomes an empty list, so Users is never null after loading.
            Users = result ?? new List<ModalUserModel>();
        }
        
        public async Task AssignUser()
        {
	        // With no user selected the call does nothing.
	        if (UserId.HasValue)
	        {
		        IsLoading = true;
		        // The id is copied and UserId cleared before the await, so a second call during
		        // the request finds no value and returns.
		        var tempUserId = UserId.Value;
		        UserId = null;
                await dashboardUiService.AssignUserToInvestigationAsync(investigation.InvestigationId, tempUserId);
                dialog.Close();
	        }
        }
    }
}
