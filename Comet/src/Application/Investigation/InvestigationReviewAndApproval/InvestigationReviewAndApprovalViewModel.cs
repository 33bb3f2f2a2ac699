/*
 * Holds the state behind the review-and-approval page and derives the page's flags from the
 * current investigation and the admin settings. InitAsync first subscribes to two streams: the
 * current investigation combined with the admin settings, and the comet factors. It then loads
 * settings, the investigation and its factors in that order, computes the initial requirement
 * checklist and marks itself initialized. Each emission of the combined stream recomputes
 * Complete, ShowApproval, ShowReview, CanReview and IsEdit. Settable properties go through
 * SetValue so the page is notified, and Dispose ends both subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common.Constants;
using Comet.Common.Permissions;
using Comet.Common.Settings;
using Comet.Model.Investigation;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.Models.Setting;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Comet.Utility;
using Microsoft.Extensions.Options;

namespace Comet.Application.Investigation.InvestigationReviewAndApproval
{
	public class InvestigationReviewAndApprovalViewModel : ViewModelBase, IDisposable
	{
		private readonly IInvestigationStateUiService investigationStateUiService;
		private readonly IInvestigationSummaryUiService investigationSummaryUiService;
		private readonly IInvestigationCometFactorUiService investigationCometFactorUiService;
		private readonly INavigationUiService navigationUiService;
		private readonly IPdfSettingsUiService pdfSettingsUiService;
		private readonly IOptionsMonitor<CometSettings> cometSettings;

		/// <summary>
		/// Collects the subscriptions made in InitAsync so Dispose can end them together.
		/// </summary>
		private readonly CompositeDisposable subscriptionSink = new();

		private bool isInitialized = false;
		private InvestigationModel investigationModel;
		private bool showReview = false;
		private bool canReview = false;
		private bool isEdit;
		private bool complete;
		/// <summary>
		/// Read once from the user's claims in the constructor and never changed afterwards.
		/// </summary>
		private readonly bool userHasWritePermission;
		private bool showApproval = false;
		private bool infoPanelVisible;
		private List<InvestigationCometFactorModel> cometFactors;
		private List<string> checklist;

		private readonly List<string> wordDoc = new() { "application/msword", "docx" };
		private readonly List<string> pdf = new() { "application/pdf", "pdf" };

		public InvestigationReviewAndApprovalViewModel(
			IInvestigationStateUiService investigationStateUiService,
			IPdfSettingsUiService pdfSettingsUiService,
			INavigationUiService navigationUiService,
			IInvestigationCometFactorUiService investigationCometFactorUiService,
			IInvestigationSummaryUiService investigationSummaryUiService,
			ClaimsUtility claimsUtility)
		{
			this.investigationStateUiService = investigationStateUiService;
			this.navigationUiService = navigationUiService;
			this.pdfSettingsUiService = pdfSettingsUiService;
			this.investigationCometFactorUiService = investigationCometFactorUiService;
			this.investigationSummaryUiService = investigationSummaryUiService;
			userHasWritePermission = claimsUtility.HasPermissions(InvestigatePermissions.WriteInvestigations);
		}

		public bool IsInitialized
		{
			get => isInitialized;
			set => SetValue(ref isInitialized, value, propertyName: nameof(IsInitialized));
		}

		public InvestigationModel InvestigationModel
		{
			get => investigationModel;
			set => SetValue(ref investigationModel, value, true, nameof(InvestigationModel));
		}

		public bool ShowReview
		{
			get => showReview;
			set => SetValue(ref showReview, value, propertyName: nameof(ShowReview));
		}

		public bool IsEdit
		{
			get => isEdit;
			set => SetValue(ref isEdit, value, propertyName: nameof(IsEdit));
		}

		public bool Complete
		{
			get => complete;
			set => SetValue(ref complete, value, propertyName: nameof(Complete));
		}

		public bool ShowApproval
		{
			get => showApproval;
			set => SetValue(ref showApproval, value, propertyName: nameof(ShowApproval));
		}

		public bool CanReview
		{
			get => canReview;
			set => SetValue(ref canReview, value, propertyName: nameof(CanReview));
		}

		public bool CanReopen
		{
			// Reads InvestigationModel, so it is only meaningful after the investigation stream
			// has emitted.
			get => userHasWritePermission && !InvestigationModel.IsDeleted && !InvestigationModel.Archived;
		}

		/// <summary>
		/// Computed on each read rather than stored; null Checklist gives null &gt; 0, which is
		/// false. Example: ["Missing root cause"] with Complete false gives true, and the same list
		/// with Complete true gives false.
		/// </summary>
		public bool InfoPanelVisible => Checklist?.Count > 0 && !Complete;

		public List<string> Checklist
		{
			get => checklist;
			set => SetValue(ref checklist, value, true, nameof(Checklist));
		}

		/// <summary>
		/// The lambda reads InvestigationModel and cometFactors when invoked, not when the delegate
		/// is built. It passes true as its last argument, where InitAsync passes false.
		/// </summary>
		public Func<bool, Task<List<string>>> CheckRequirements =>
			isApproval => investigationStateUiService.CheckRequirements(InvestigationModel, cometFactors, isApproval, true);


		public void Dispose() => subscriptionSink.Dispose();

		public async Task InitAsync(Guid investigationId)
		{
			// CombineLatest emits only once both streams have produced a value, then again
			// whenever either one changes, pairing each with the other's latest value.
			subscriptionSink.Add(investigationStateUiService.CurrentInvestigation
				.CombineLatest(pdfSettingsUiService.AdminSettings)
				.Subscribe(OnNextInvestigationAndSettings));

			subscriptionSink.Add(investigationCometFactorUiService.AllCometFactors
				.Subscribe(OnNextCurrentCometFactors));

			// Subscribing first means values pushed during these loads reach the callbacks, which
			// set the InvestigationModel and cometFactors that CheckRequirements reads below.
			await pdfSettingsUiService.LoadAdminSettings();
			await investigationStateUiService.InitAsync(investigationId);
			await investigationCometFactorUiService.LoadInvestigationCometFactors(investigationId);
			// Runs the approval requirement check once; IsInitialized is set only after it, so the
			// page never renders without a checklist.
			Checklist = await investigationStateUiService.CheckRequirements(InvestigationModel, cometFactors, true, false);
			IsInitialized = true;
		}

		private void OnNextInvestigationAndSettings((InvestigationModel investigation, SettingCollection settings) result)
		{
			InvestigationModel = result.investigation;
			// A status of "CLS" counts as complete.
			Complete = InvestigationModel.Status == "CLS";

			// The admin setting enables approval only while the investigation is open, but the
			// model's own flag turns it on regardless. Example: complete, setting on and model
			// flag off gives false.
			ShowApproval = (!Complete && result.settings.InvestigationApproval) || InvestigationModel.ShowApproval;
			ShowReview = (!Complete && result.settings.InvestigationReview) || InvestigationModel.ShowReview;

			// Equivalent to not complete, not deleted and not archived.
			CanReview = InvestigationModel.Status != "CLS" && !InvestigationModel.IsDeleted 
			            && !InvestigationModel.Archived;
			
			// Editing needs CanReview and write permission, plus one of these: no reviews yet, at
			// least one open review, or approval enabled in settings. Example: two closed reviews
			// with approval off gives false, and reopening one of them gives true.
			IsEdit = CanReview && userHasWritePermission && (!InvestigationModel.InvestigationReviews.Any()
			                                                 || !InvestigationModel.InvestigationReviews.All(ir =>
				                                                 ir.Review.Closed) || result.settings.InvestigationApproval);
		}

		private void OnNextCurrentCometFactors(List<InvestigationCometFactorNavModel> cometFactors)
		{
			// Copies the emitted list into a new list typed as the base model and replaces the
			// previous list on each emission.
			this.cometFactors = cometFactors.ToList<InvestigationCometFactorModel>();
		}


		public async Task ReloadInvestigation()
		{
			// This only triggers the refresh; the page's flags change only when the
			// CurrentInvestigation subscription receives the new investigation.
			await investigationStateUiService.RefreshInvestigationAsync();
		}

		public void NavigateToStepOne()
		{
			// The "COM" format leads to the SID grid, and any other format to discovery lite.
			if (InvestigationModel.Format == "COM")
			{
				navigationUiService.NavigateToSidGrid(InvestigationModel.InvestigationId, false, false);
			}
			else
			{
				navigationUiService.NavigateToDiscoveryLite(InvestigationModel.InvestigationId, false, false);
			}
		}

		public async Task ReOpenInvestigation()
		{
			await investigationSummaryUiService.ReOpenInvestigation(InvestigationModel);
		}
	}
}
