/*
 * Central navigation for the app. Most helpers build a relative route and pass it to
 * NavigateToPage, which asks the user to confirm before leaving unsaved work. DoNavigateToPage
 * performs the actual move: in the same tab through NavigationManager, or in a new browser window
 * through JavaScript. The service also publishes the current module as an observable and reports
 * which page the current URI points at. It reads query parameters and picks a default module from
 * the feature settings and the user's permissions.
 */
using Comet.Common.Enums;
using Comet.Common.Permissions;
using Comet.Common.Settings;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Comet.Utility;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Comet.Shared.Services
{
	public class NavigationUiService : INavigationUiService, IUiService
	{
		private readonly IJSRuntime jsRuntime;
		private readonly NavigationManager navigationManager;
		private readonly IPendingChangeUiService pendingChangeUiService;
		private readonly ICometModalUiService cometModalUiService;
		private readonly ClaimsUtility claimsUtility;
		/// <summary>
		/// The three feature flags are read once from CurrentValue in the constructor. Later
		/// changes to the options do not affect an existing instance.
		/// </summary>
		private readonly bool isIncidentManagementEnabled;
		private readonly bool isInvestigateEnabled;
		private readonly bool isAssuredEnabled;

		/// <summary>
		/// A buffer of one replays the latest module to each new subscriber. Before the first
		/// SetCurrentModule call, subscribers receive nothing.
		/// </summary>
		private readonly ReplaySubject<CometModuleEnum.Module> currentModuleSubject = new ReplaySubject<CometModuleEnum.Module>(1);
		public IObservable<CometModuleEnum.Module> CurrentModule => currentModuleSubject.AsObservable();

		public virtual string CurrentUri => navigationManager.Uri;

		public NavigationUiService(
			NavigationManager navigationManager,
			IPendingChangeUiService pendingChangeUiService,
			ICometModalUiService cometModalUiService,
			IJSRuntime jsRuntime,
			IOptionsMonitor<CometSettings> cometSettings,
			ClaimsUtility claimsUtility)
		{
			this.navigationManager = navigationManager;
			this.pendingChangeUiService = pendingChangeUiService;
			this.cometModalUiService = cometModalUiService;
			this.jsRuntime = jsRuntime;
			this.claimsUtility = claimsUtility;
			this.isIncidentManagementEnabled = cometSettings.CurrentValue.IncidentManagement;
			this.isInvestigateEnabled = cometSettings.CurrentValue.Investigate;
			this.isAssuredEnabled = cometSettings.CurrentValue.Assured;
		}

		public void SetCurrentModule(CometModuleEnum.Module module)
		{
			currentModuleSubject.OnNext(module);
		}

		public void NavigateToPage(string url, bool forceReload = false, bool newWindow = false)
		{
			// When there are unsaved changes, the method returns before the user answers. The
			// continuation navigates only if the confirmation result is true, so declining leaves
			// the user on the current page.
			if (pendingChangeUiService.HasChanges())
			{
				cometModalUiService.ConfirmNavigationWithPendingChanges().ContinueWith(t =>
				{
					if (t.Result)
					{
						DoNavigateToPage(url, forceReload, newWindow);
					}
				});
			}
			else
			{
				DoNavigateToPage(url, forceReload, newWindow);
			}
		}

		public void NavigateToAudit(Guid auditId, bool forceReload = false, bool newWindow = false)
		{
			NavigateToPage($"assured/audit/{auditId}", forceReload, newWindow);
		}

		public void NavigateToDiscoveryLite(Guid investigationId, bool forceReload = false, bool newWindow = false)
		{
			NavigateToPage($"discover-and-analyse/{investigationId}", forceReload, newWindow);
		}

		// This will forcibly navigate away from the app into another, so it does not need to handle pending changes.
		public void NavigateToExternalPage(string url)
		{
			jsRuntime.InvokeVoidAsync("open", url, "_blank");
		}

		public void NavigateToRootCauseAnalysis(Guid investigationId, bool forceReload = false, bool newWindow = false)
		{
			NavigateToPage($"root-cause-analysis/{investigationId}", forceReload, newWindow);
		}

		public void NavigateToRootCauseReview(Guid investigationId, bool forceReload = false, bool newWindow = false)
		{
			NavigateToPage($"root-cause-review/{investigationId}", forceReload, newWindow);
		}

		public void NavigateToSidGrid(Guid investigationId, bool forceReload = false, bool newWindow = false)
		{
			NavigateToPage($"sid-grid/{investigationId}", forceReload, newWindow);
		}

		public void NavigateToSummary(Guid investigationId)
		{
			NavigateToPage($"summary/{investigationId}");
		}

		public void NavigateToAssuredLiteDiscoverAndAnalyse(Guid investigationId, bool forceReload = false, bool newWindow = false)
		{
			NavigateToPage($"assured-lite-discover-and-analyse/{investigationId}", forceReload, newWindow);
		}

		public bool IsCurrentlyOnPage(string page)
		{
			return CurrentUri.Split('/')[3].Equals(page);
		}

		public bool IsCurrentlyOnRootCauseAnalysis()
		{
			return IsCurrentlyOnPage("root-cause-analysis");
		}

		public bool IsCurrentlyOnHumanFactors()
		{
			return IsCurrentlyOnPage("human-factors-analysis");
		}

		public bool IsCurrentlyOnActions()
		{
			return IsCurrentlyOnPage("actions");
		}

		public bool IsCurrentlyOnCometFactors()
		{
			return IsCurrentlyOnPage("comet-factors");
		}

		public bool TryGetQueryValue(string queryParamName, out string value)
		{
			Uri uri = new Uri(CurrentUri);

			// Only the first value of a repeated parameter is returned, so "?tab=2&tab=3" yields
			// "2". A missing query or parameter returns false with value set to null.
			if (!string.IsNullOrEmpty(uri.Query) && QueryHelpers.ParseQuery(uri.Query).TryGetValue(queryParamName, out var queryValue) && queryValue.Count > 0)
			{
				value = queryValue[0];
				return true;
			}

			value = null;
			return false;
		}

		public void NavigateToAuditTemplate()
		{
			NavigateToPage("assured/admin/audittemplate");
		}

		public void NavigateToAuditTemplate(Guid templateId)
		{
			NavigateToPage($"assured/admin/audittemplate/{templateId}");
		}

		public void NavigateToAuditSummary(Guid auditId)
		{
			NavigateToPage($"assured/audit-summary/{auditId}");
		}

		public void NavigateToInvestigation(Guid? investigationId, bool forceReload = false, bool newWindow = false)
		{
			NavigateToPage($"investigation/{investigationId}");
		}
	
		public void NavigateToIncidentManagementDashboard(bool forceReload = false)
		{
			NavigateToPage("incidentmanagement", forceReload);
		}

		public void NavigateToAccessDenied()
		{
			// This calls DoNavigateToPage directly, so the pending-changes confirmation is
			// skipped.
			DoNavigateToPage("accessDenied", false, false);
		}

		public void NavigateToReviewAndApprovalLite(string navigationPrefix, Guid investigationId, bool forceReload = false, bool newWindow = false)
		{
			NavigateToPage(navigationPrefix + $"review-and-approval-lite/{investigationId}");
		}

		public void NavigateToReviewAndApproval(string navigationPrefix, Guid investigationId, bool forceReload = false, bool newWindow = false)
		{
			NavigateToPage(navigationPrefix + $"review-and-approval/{investigationId}");
		}

		protected virtual void DoNavigateToPage(string uri, bool forceReload, bool newWindow)
		{
			// A same-tab move goes through NavigationManager, which resolves the relative uri
			// against the app's base address. A new window is opened with window.open, and the
			// leading slash makes the route start from the site root. The JavaScript call is not
			// awaited.
			if (!newWindow)
				navigationManager.NavigateTo(uri, forceReload);
			else
				jsRuntime.InvokeVoidAsync("open", "/" + uri, "_blank");
		}

		public void NavigateToIncidentManagementCase(Guid caseId, bool forceReload = false)
		{
			NavigateToPage(GetCaseStep1Url(caseId), forceReload);
		}

		public string GetCaseStep1Url(Guid caseId)
		{
			return $"/incidentmanagement/case/details/{caseId}";
		}

		public void NavigateToHelpAndResources()
		{
			// forceReload is true here, so NavigationManager performs a full page load instead of
			// an in-app route change.
			NavigateToPage("help", true);
		}

		public void NavigateToReleaseNotes()
		{
			NavigateToPage("releasenotes", true);
		}

		public void NavigateToDefaultModule()
		{
			// Modules are tried in a fixed order: Incident Management, then Investigate, then
			// Assured. Each needs both its feature flag and the matching permission, and the first
			// match wins. If none qualifies, the user is sent to the access denied page.
			var hasIncidentManagementPermission = claimsUtility.HasPermissions(IncidentManagementPermissions.MyActions);
			if (isIncidentManagementEnabled && hasIncidentManagementPermission)
			{
				NavigateToIncidentManagementDashboard();
				return;
			}

			var hasInvestigatePermission = claimsUtility.HasPermissions(InvestigatePermissions.All);
			if (isInvestigateEnabled && hasInvestigatePermission)
			{
				NavigateToPage("investigate");
				return;
			}

			var hasAssuredPermission = claimsUtility.HasPermissions(AssuredPermissions.All);
			if (isAssuredEnabled && hasAssuredPermission)
			{
				NavigateToPage("assured");
				return;
			}

			NavigateToAccessDenied();
		}
	}
}
