/*
 * Backs an audit summary form: it copies an audit's editable fields into its own properties, loads
 * lookup lists, and writes the fields back for saving, closing or reopening. InitAsync subscribes
 * to the audit state and lookup services before asking them to load, so the OnNext handlers fill
 * the form and lists as values are published. Each published audit resets change tracking after
 * its fields are copied in, and DisposeAsync saves the audit if any tracked property has changed.
 * The save and close paths copy the properties into Audit with BindFormPropsToModel and run
 * EditContext validation first, stopping without a service call when validation fails.
 */
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Common.Enums;
using Comet.Common.Extensions;
using Comet.Common.Permissions;
using Comet.Model.Audit;
using Comet.Model.AuditFunction;
using Comet.Model.AuditType;
using Comet.Model.Location;
using Comet.Model.Models.AutoSaveTextField;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;
using Syncfusion.Blazor.RichTextEditor;
using System;
using System.Linq;
using Comet.Model.Models.User;
using Comet.Model.ScoringSet;
using Comet.Model.AuditVendor;
using Comet.Utility;

namespace Comet.Application.Assured.Summary
{
	public partial class AuditSummaryViewModel : ViewModelBase, IAsyncDisposable
	{
		#region services

		private readonly IAuditStateUiService auditStateUiService;
		private readonly IAuditSummaryUiService auditSummaryUiService;
		private readonly ICometModalUiService cometModalUiService;
		private readonly ILookupUiService lookupUiService;
		private readonly IAuditLookupUiService auditLookupUiService;

		#endregion

		#region variables

		/// <summary>
		/// Holds the four subscriptions made in InitAsync; DisposeAsync disposes it before the
		/// final save, so a newly published audit or lookup list can no longer overwrite the form
		/// while it is being written back.
		/// </summary>
		private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();
		private bool loading;
		private AuditModel audit;
		private EditContext editContext;
		/// <summary>
		/// Toolbar for the Syncfusion rich text editor, with seven commands: bold, italic,
		/// underline, undo, both list kinds and font colour.
		/// </summary>
		public List<ToolbarItemModel> Tools = new List<ToolbarItemModel>
		{
			new() { Command = ToolbarCommand.Bold },
			new() { Command = ToolbarCommand.Italic },
			new() { Command = ToolbarCommand.Underline },
			new() { Command = ToolbarCommand.Undo },
			new() { Command = ToolbarCommand.OrderedList },
			new() { Command = ToolbarCommand.UnorderedList },
			new() { Command = ToolbarCommand.FontColor },
		};
		private Guid auditId;
		private bool auditSectionsLoaded;
		private bool isEdit;
		/// <summary>
		/// Copied from each published audit and read only by CloseAudit, which refuses to close
		/// while it is false.
		/// </summary>
		private bool allAnswered = false;
		private bool auditTitleLoaded;
		private bool scoresDropdownDisabled;
		private string title;
		private Guid? userId;
		private List<LocationModel> locations;
		private Guid? locationId;
		private bool locationSelected;
		private Guid? auditTypeId;
		private Guid? auditFunctionId;
		private Guid? scoreId;
		private string auditees;
		private Guid? auditVendorId;
		private string objective;
		private string scope;
		private string summary;
		private IEnumerable<ModalUserModel> users;
		private IEnumerable<AuditTypeModel> auditTypes;
		private IEnumerable<AuditFunctionModel> auditFunctions;
		private IEnumerable<AuditVendorModel> auditVendors;
		private IEnumerable<ScoreModel> scores;
		private bool buttonStatesLoaded;
		private bool isReadOnly;
		private bool reviewApprovalEnabled;
		private bool userIsAdmin;
		private bool reOpenAuditButtonEnabled;
		private bool isCompleted;
		private bool isArchivedOrDeleted;
		public string ScoreDisabledMessage = "Your Audit Template does not have a scoring set assigned to it.";
		private readonly bool pdfPrint;

		#endregion

		#region getters and setters

		public bool Loading
		{
			get => loading;
			set => SetValue(ref loading, value);
		}

		public AuditModel Audit
		{
			get => audit;
			set => SetValue(ref audit, value, raisePropertyChanged: true);
		}

		public EditContext EditContext
		{
			get => editContext;
			set => SetValue(ref editContext, value, raisePropertyChanged: true);
		}

		public bool AuditSectionsLoaded
		{
			get => auditSectionsLoaded;
			set => SetValue(ref auditSectionsLoaded, value);
		}

		public bool AuditTitleLoaded
		{
			get => auditTitleLoaded;
			set => SetValue(ref auditTitleLoaded, value);
		}

		public bool IsEdit
		{
			get => isEdit;
			set => SetValue(ref isEdit, value);
		}

		public bool ReviewApproveEnabled
		{
			get => reviewApprovalEnabled;
			set => SetValue(ref reviewApprovalEnabled, value);
		}

		public bool ScoresDropdownDisabled
		{
			get => scoresDropdownDisabled;
			set => SetValue(ref scoresDropdownDisabled, value);
		}

		public string Title
		{
			get => title;
			set => SetValue(ref title, value);
		}

		public Guid? UserId
		{
			get => userId;
			set => SetValue(ref userId, value);
		}

		public List<LocationModel> Locations
		{
			get => locations;
			set => SetValue(ref locations, value);
		}

		public Guid? LocationId
		{
			get => locationId;
			set => SetValue(ref locationId, value);
		}

		public bool LocationSelected
		{
			get => locationSelected;
			set => SetValue(ref locationSelected, value);
		}

		public Guid? AuditTypeId
		{
			get => auditTypeId;
			set => SetValue(ref auditTypeId, value);
		}

		public Guid? AuditFunctionId
		{
			get => auditFunctionId;
			set => SetValue(ref auditFunctionId, value);
		}

		public Guid? ScoreId
		{
			get => scoreId;
			set => SetValue(ref scoreId, value);
		}

		public string Auditees
		{
			get => auditees;
			set => SetValue(ref auditees, value);
		}

		public Guid? AuditVendorId
		{
			get => auditVendorId;
			set => SetValue(ref auditVendorId, value);
		}

		public string Objective
		{
			get => objective;
			set => SetValue(ref objective, value);
		}

		public string Scope
		{
			get => scope;
			set => SetValue(ref scope, value);
		}

		public string Summary
		{
			get => summary;
			set => SetValue(ref summary, value);
		}

		public IEnumerable<ModalUserModel> Users
        {
	        get => users;
	        set => SetValue(ref users, value, raisePropertyChanged: true);
        }

        public IEnumerable<AuditTypeModel> AuditTypes
        {
	        get => auditTypes;
	        set => SetValue(ref auditTypes, value, raisePropertyChanged: true);
        }

        public IEnumerable<AuditFunctionModel> AuditFunctions
        {
	        get => auditFunctions;
	        set => SetValue(ref auditFunctions, value, raisePropertyChanged: true);
        }

        public IEnumerable<AuditVendorModel> AuditVendors
        {
	        get => auditVendors;
	        set => SetValue(ref auditVendors, value, raisePropertyChanged: true);
        }

        public IEnumerable<ScoreModel> Scores
        {
	        get => scores;
	        set => SetValue(ref scores, value, raisePropertyChanged: true);
        }

        public bool ButtonStatesLoaded
        {
	        get => buttonStatesLoaded;
	        set => SetValue(ref buttonStatesLoaded, value);
        }

        public bool IsReadOnly
        {
	        get => isReadOnly;
	        set => SetValue(ref isReadOnly, value);
        }

        public bool ReOpenAuditButtonEnabled
        {
	        get => reOpenAuditButtonEnabled;
	        set => SetValue(ref reOpenAuditButtonEnabled, value);
        }

        public bool IsCompleted
        {
	        get => isCompleted;
	        set => SetValue(ref isCompleted, value);
        }

        public bool IsArchivedOrDeleted
        {
	        get => isArchivedOrDeleted;
	        set => SetValue(ref isArchivedOrDeleted, value);
        }

        public bool UserIsAdmin
        {
	        get => userIsAdmin;
	        set => SetValue(ref userIsAdmin, value);
        }
        
        #endregion

        #region constructor and initialization

        /// <summary>
        /// Only stores the services and the admin flag; nothing is loaded until InitAsync is
        /// called.
        /// </summary>
        public AuditSummaryViewModel(IAuditSummaryUiService auditSummaryUiService, IAuditStateUiService auditStateUiService, ICometModalUiService cometModalUiService, ILookupUiService lookupUiService, IAuditLookupUiService auditLookupUiService, ClaimsUtility claimsUtility)
		{
			this.auditSummaryUiService = auditSummaryUiService;
			this.auditStateUiService = auditStateUiService;
			this.cometModalUiService = cometModalUiService;
			this.lookupUiService = lookupUiService;
			this.auditLookupUiService = auditLookupUiService;
			// UserIsAdmin is taken from the module admin permission, as on the review and approval
			// page's Reopen Audit, and is fixed for the lifetime of this view model.
			UserIsAdmin = claimsUtility.HasPermissions(AssuredPermissions.AssuredModuleAdmin);
		}

		/// <summary>
		/// Stops the subscriptions first, then saves only if a tracked field is dirty. If SaveAudit
		/// fails validation, it returns without calling the service, so those edits are not
		/// persisted.
		/// </summary>
		public async ValueTask DisposeAsync()
		{
			subscriptionSink.Dispose();
			if (IsAnyTrackedPropertyDirty())
			{
				await SaveAudit();
			}
		}

		/// <summary>
		/// Order matters here: the subscriptions are added before the services load, so the OnNext
		/// handlers receive the lookup lists and the current audit as they are published.
		/// </summary>
		public async Task InitAsync(Guid auditId)
		{
			Loading = true;

			subscriptionSink.Add(auditStateUiService.CurrentAudit.Subscribe(OnNextCurrentAudit));
			subscriptionSink.Add(auditLookupUiService.AuditTypes.Subscribe(OnNextAuditTypes));
			subscriptionSink.Add(auditLookupUiService.AuditFunctions.Subscribe(OnNextAuditFunctions));
			subscriptionSink.Add(auditLookupUiService.AuditVendors.Subscribe(OnNextAuditVendors));

			// Kept for SaveField, whose callbacks send field updates against this id.
			this.auditId = auditId;
			await lookupUiService.InitAsync();
			await auditLookupUiService.InitAsync();
			await auditStateUiService.LoadCurrentAuditAsync(auditId, false);
			// When the audit's template has a scoring set, the score choices are fetched and the
			// saved score is reselected once they arrive; without one, the score dropdown is
			// disabled instead.
			if (Audit?.AuditTemplateAuditScoringSetId != null)
			{
				var scores = await auditSummaryUiService.GetCurrentScoresForAudit(Audit.AuditTemplateAuditScoringSetId.Value);
				Scores = scores;
				ScoreId = Audit.ScoreId;
			}
			else
			{
				ScoresDropdownDisabled = true;
			}

			// LocationId is set only when OnNextCurrentAudit has copied it from a published audit;
			// while it is null, neither the user list nor the location list is fetched.
			if (LocationId != null)
			{
				Users = await lookupUiService.GetAuditModalUsersAsync(LocationId.Value, Audit?.AuditTemplate.InspectionType);
				Locations = await lookupUiService.GetLocationsForModal(LocationId.Value);
			}

			loading = false;
		}

		/// <summary>
		/// Each audit the state service publishes refills the form, its edit context and the button
		/// states; a null audit changes nothing. Tracking restarts after the fields are filled, so
		/// only the user's later edits count as changes.
		/// </summary>
		public void OnNextCurrentAudit(AuditModel incomingAudit)
		{
			if (incomingAudit == null) return;

			DisableChangeTracking();
			Audit = incomingAudit;
			allAnswered = incomingAudit.AllAnswered;
			AuditSectionsLoaded = incomingAudit.AuditSections?.Any() == true;
			AuditTitleLoaded = true;
			// Example: a Complete audit that is not archived gives IsCompleted true and IsEdit
			// false, and a non-closed audit that is archived also gives IsEdit false, through
			// IsArchivedOrDeleted.
			IsCompleted = incomingAudit.Status == AuditStatusEnum.Status.Closed || incomingAudit.Status == AuditStatusEnum.Status.Complete;
			IsArchivedOrDeleted = incomingAudit.Archived || incomingAudit.IsDeleted;
			IsEdit = !IsCompleted && !IsArchivedOrDeleted;
			// As in the audit dialog, only a child audit (one with a ParentId) keeps its location.
			IsReadOnly = incomingAudit.ParentId.HasValue;
			ReviewApproveEnabled = incomingAudit.ReviewRequired || incomingAudit.ApprovalRequired;
			// Reopening needs the module admin permission and is offered whatever the status,
			// except for an archived or deleted audit.
			ReOpenAuditButtonEnabled = UserIsAdmin && !IsArchivedOrDeleted;
			ButtonStatesLoaded = true;
			BindAuditPropsToViewModelProps(incomingAudit);
			// Guid.Empty counts as no location, the same rule OnSelectedLocationIdChanged applies.
			LocationSelected = LocationId.HasValue && LocationId != Guid.Empty;
			// A new EditContext is built on the incoming model for each audit, so later Validate
			// calls check this same object, which BindFormPropsToModel writes into.
			EditContext = new EditContext(incomingAudit);
			TrackFormChanges();
		}

		/// <summary>
		/// Each lookup list is replaced whole on every publication; the selected ids on the form
		/// are left as they are, even if they are absent from the new list.
		/// </summary>
		public void OnNextAuditTypes(List<AuditTypeModel> incomingAuditTypes)
		{
			AuditTypes = incomingAuditTypes;
		}

		public void OnNextAuditFunctions(List<AuditFunctionModel> incomingAuditFunctions)
		{
			AuditFunctions = incomingAuditFunctions;
		}

		public void OnNextAuditVendors(List<AuditVendorModel> incomingAuditVendors)
		{
			AuditVendors = incomingAuditVendors;
		}

		#endregion

		#region local methods

		/// <summary>
		/// The form is copied into Audit before validating, because the EditContext validates the
		/// Audit object itself and not the view model properties.
		/// </summary>
		public async Task SaveAudit()
		{
			BindFormPropsToModel();

			if (!EditContext.Validate()) return;

			await auditSummaryUiService.SaveAuditAsync(Audit);
		}

		/// <summary>
		/// Uses the same bind-then-validate step as SaveAudit, then asks the service to update and
		/// close the audit in one call.
		/// </summary>
		public async Task UpdateAndCloseAudit()
		{
			BindFormPropsToModel();

			if (!EditContext.Validate()) return;

            await auditSummaryUiService.UpdateAndCloseAudit(Audit);
		}

		/// <summary>
		/// Sends Audit as it stands, without binding or validating, so form values not yet bound
		/// into Audit are not sent.
		/// </summary>
		public async Task ReOpenAudit()
        {
            await auditSummaryUiService.ReOpenAudit(Audit);
		}

		/// <summary>
		/// Checks allAnswered first and shows an information modal instead of closing; the binding
		/// and validation are then run again inside UpdateAndCloseAudit.
		/// </summary>
		public async Task CloseAudit()
		{
			if (!allAnswered)
			{
				await cometModalUiService.ShowInformationModal("An audit cannot be closed until all questions have been answered");
				return;
			}

			BindFormPropsToModel();
			if (!EditContext.Validate()) return;

			await UpdateAndCloseAudit();
		}

		/// <summary>
		/// Example: with user U selected, switching to a location whose user list contains U keeps
		/// U, and otherwise UserId is cleared. Clearing the location (null or Guid.Empty) empties
		/// Users and clears UserId without a lookup.
		/// </summary>
		public async Task OnSelectedLocationIdChanged(Guid? value)
		{
			LocationId = value;
			if (value != null && value != Guid.Empty)
			{
				LocationSelected = true;
				Users = await lookupUiService.GetAuditModalUsersAsync(LocationId.Value, Audit.AuditTemplate.InspectionType);
				if (Users.Any(x => x.UserId == UserId)) return;
				UserId = null;
			}
			else
			{
				LocationSelected = false;
				Users = new List<ModalUserModel>();
				UserId = null;
			}
		}

		/// <summary>
		/// Returns a callback for an auto-saving field. fieldName is fixed when the callback is
		/// made, and each call sends the current value for auditId and passes on the service's bool
		/// result.
		/// </summary>
		public Func<string, Task<bool>> SaveField(string fieldName)
		{
			return async fieldValue => await auditSummaryUiService.UpdateAuditByFieldAsync(auditId, new AutoSaveFieldModel { FieldName = fieldName, FieldValue = fieldValue });
		}
		/// <summary>
		/// LocationName is looked up in Locations by id, and no id, or an id not in that list,
		/// stores null. Summary is the one property not copied as is: it is stored after
		/// ConvertHtmlToXhtml.
		/// </summary>
		private void BindFormPropsToModel()
		{
			Audit.Title = Title;
			Audit.UserId = UserId;
			Audit.LocationId = LocationId;
			Audit.LocationName = LocationId.HasValue ? Locations.FirstOrDefault(l => l.LocationId == LocationId.Value)?.Name : null;
			Audit.AuditTypeId = AuditTypeId;
			Audit.AuditFunctionId = AuditFunctionId;
			Audit.ScoreId = ScoreId;
			Audit.Auditees = Auditees;
			Audit.AuditVendorId = AuditVendorId;
			Audit.Objective = Objective;
			Audit.Scope = Scope;
			Audit.Summary = Summary.ConvertHtmlToXhtml();
		}

		/// <summary>
		/// The reverse of BindFormPropsToModel, except LocationName, which has no form property.
		/// </summary>
		private void BindAuditPropsToViewModelProps(AuditModel audit)
		{
			Title = audit.Title;
			UserId = audit.UserId;
			LocationId = audit.LocationId;
			AuditTypeId = audit.AuditTypeId;
			AuditFunctionId = audit.AuditFunctionId;
			ScoreId = audit.ScoreId;
			Auditees = audit.Auditees;
			AuditVendorId = audit.AuditVendorId;
			Objective = audit.Objective;
			Scope = audit.Scope;
			Summary = audit.Summary;
		}
		/// <summary>
		/// The ten properties named here decide whether DisposeAsync saves; Summary is not among
		/// them, so a change to Summary alone does not trigger that save.
		/// </summary>
		private void TrackFormChanges()
		{
			EnableChangeTracking(nameof(Title), nameof(UserId), nameof(LocationId), nameof(AuditTypeId),
                nameof(AuditFunctionId), nameof(ScoreId), nameof(Auditees), nameof(AuditVendorId), nameof(Objective),
                nameof(Scope));
		}
		#endregion
	} // End of Class
} // End of Namespace
