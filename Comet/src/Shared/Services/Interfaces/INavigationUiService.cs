/*
 * Declares app navigation: module selection; moves to named pages, audits, investigations and
 * their analysis steps, cases, templates and help; and checks of the current page and query
 * string. Most moves take forceReload and newWindow flags, both false by default.
 */
using Comet.Common.Enums;
using System;

namespace Comet.Shared.Services.Interfaces
{
	public interface INavigationUiService
	{
		void SetCurrentModule(CometModuleEnum.Module module);
		void NavigateToPage(string url, bool forceReload = false, bool newWindow = false);
		void NavigateToAudit(Guid auditId, bool forceReload = false, bool newWindow = false);
		void NavigateToDiscoveryLite(Guid investigationId, bool forceReload = false, bool newWindow = false);
		void NavigateToExternalPage(string url);
		void NavigateToRootCauseAnalysis(Guid investigationId, bool forceReload = false, bool newWindow = false);
		void NavigateToRootCauseReview(Guid investigationId, bool forceReload = false, bool newWindow = false);
		void NavigateToSidGrid(Guid investigationId, bool forceReload = false, bool newWindow = false);
		void NavigateToSummary(Guid investigationId);
		void NavigateToAssuredLiteDiscoverAndAnalyse(Guid investigationId, bool forceReload = false, bool newWindow = false);
		bool IsCurrentlyOnPage(string page);
		bool IsCurrentlyOnRootCauseAnalysis();
		bool IsCurrentlyOnHumanFactors();
		bool IsCurrentlyOnActions();
		bool IsCurrentlyOnCometFactors();
		/// <summary>
		/// The bool reports whether a value was found, and the text comes back in value.
		/// </summary>
		bool TryGetQueryValue(string queryParamName, out string value);
		void NavigateToAuditTemplate();
		void NavigateToAuditTemplate(Guid templateId);
		void NavigateToAuditSummary(Guid auditId);
		void NavigateToInvestigation(Guid? investigationId, bool forceReload = false, bool newWindow = false);
		void NavigateToIncidentManagementDashboard(bool forceReload = false);
		void NavigateToAccessDenied();
		/// <summary>
		/// Both review and approval moves take a navigation prefix ahead of the investigation id.
		/// </summary>
		void NavigateToReviewAndApprovalLite(string navigationPrefix, Guid investigationId, bool forceReload = false, bool newWindow = false);
		void NavigateToReviewAndApproval(string navigationPrefix, Guid investigationId, bool forceReload = false, bool newWindow = false);
		void NavigateToIncidentManagementCase(Guid caseId, bool forceReload = false);
		/// <summary>
		/// Only builds the step 1 URL for a case and does not navigate.
		/// </summary>
		string GetCaseStep1Url(Guid caseId);
		void NavigateToHelpAndResources();
		void NavigateToReleaseNotes();
		void NavigateToDefaultModule();
		/// <summary>
		/// Paired with SetCurrentModule as the observable side of the current module.
		/// </summary>
		IObservable<CometModuleEnum.Module> CurrentModule { get; }
		string CurrentUri { get; }
	}
}
