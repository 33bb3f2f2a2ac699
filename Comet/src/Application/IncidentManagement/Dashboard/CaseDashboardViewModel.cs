/*
 * Exposes an initialisation flag and an admin flag for a case dashboard view. InitAsync awaits the
 * dashboard service's case-data call and only then sets IsInitialised, so the flag stays false if
 * that call throws.
 */
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Common.Permissions;
using Comet.Utility;

namespace Comet.Application.IncidentManagement.Dashboard;

public class CaseDashboardViewModel : ViewModelBase
{
	#region Fields

	private readonly ICaseDashboardUiService dashboardUiService;
	private bool isInitialised;
	private bool isUserAdmin;

	#endregion

	#region Constructor

	public CaseDashboardViewModel(ICaseDashboardUiService dashboardUiService)
	{
		this.dashboardUiService = dashboardUiService;
	}

	public CaseDashboardViewModel(ICaseDashboardUiService caseDashboardUiService, ClaimsUtility claimsUtility)
	{
		dashboardUiService = caseDashboardUiService;
		// Only this constructor sets IsUserAdmin from the module-admin permission; the
		// single-argument constructor leaves it false.
		IsUserAdmin = claimsUtility.HasPermissions(IncidentManagementPermissions.ModuleAdmin);
	}

	#endregion

	#region Properties

	public bool IsInitialised
	{
		get => isInitialised;
		set => SetValue(ref isInitialised, value);
	}
	
	public bool IsUserAdmin
	{
		get => isUserAdmin;
		set => SetValue(ref isUserAdmin, value);
	}
	
	#endregion

	public async Task InitAsync()
	{
		await LoadCaseModels();
		IsInitialised = true;
	}

	#region Private Functions
	
	private async Task LoadCaseModels() 
		=> await dashboardUiService.GetCaseData();

	#endregion
}
