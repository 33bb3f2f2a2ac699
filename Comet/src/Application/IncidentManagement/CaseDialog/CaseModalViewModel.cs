/*
 * Backs the dialog for reporting a new case: it holds a CreateCaseModel with an EditContext over
 * it, fills the lookup lists the form draws from, and submits or dismisses the dialog. InitAsync
 * must run first, because it stores the dialog reference that Save and Cancel close, loads the
 * lookups, stamps the event time and checks the risk matrix before flagging the view ready. Save
 * validates through EditContext and creates the case only when validation passes.
 */
namespace Comet.Application.IncidentManagement.CaseDialog
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Security.Claims;
    using System.Threading.Tasks;
    using Comet.Common.Constants;
    using Comet.Common.Helpers;
    using Comet.Common.Permissions;
    using Comet.DialogSystem;
    using Comet.Model;
    using Comet.Model.Models.AffectedParty;
    using Comet.Model.Location;
    using Comet.Model.Models.Case;
    using Comet.Model.Category;
    using Comet.Services.Interface;
    using Comet.Shared.Abstractions;
    using Comet.Utility;
    using Microsoft.AspNetCore.Components.Forms;
    using Syncfusion.Blazor.DropDowns;

    public class CaseModalViewModel : ViewModelBase
    {
        private readonly ICaseStateUiService caseStateUiService;
        private readonly ILookupUiService lookupUiService;
        private ModalDialogReference modal;
        private string title;
        private bool isInitialized;
        private CreateCaseModel caseModel;
        private List<LocationModel> locations;
        private List<AffectedPartyModel> affectedParties;
        private List<CategoryModel> categories;
        private IList<LookupItem<string>> availableCaseTypes;
        private List<IncidentTypeConstant.IncidentType> availableIncidentTypes;
        /// <summary>
        /// Set from the service's risk-matrix check during InitAsync.
        /// </summary>
        private bool riskMatrixIsValid;

        public CaseModalViewModel(
            ICaseStateUiService caseStateUiService,
            ILookupUiService lookupUiService,
            ClaimsUtility claimsUtility)
        {
            this.caseStateUiService = caseStateUiService;
            this.lookupUiService = lookupUiService;
            this.Title = "Report Something...";
            this.CaseModel = new CreateCaseModel();
            // The context is bound to the model instance created on the line above, and Save
            // validates through it, so if CaseModel is replaced later the context still points at
            // the earlier instance.
            EditContext = new EditContext(CaseModel);
            // Admin status is read from the caller's claims once, at construction, and stays fixed
            // for the view model's lifetime because IsAdmin has no setter.
            IsAdmin = claimsUtility.HasPermissions(IncidentManagementPermissions.SystemAdmin);
        }

        public bool IsAdmin { get; }

        public string Title
        {
            get => this.title;
            set => this.SetValue(ref this.title, value);
        }

        public bool IsInitialized
        {
            get => this.isInitialized;
            set => this.SetValue(ref this.isInitialized, value);
        }

        public CreateCaseModel CaseModel
        {
            get => this.caseModel;
            set => this.SetValue(ref this.caseModel, value, true);
        }

        public List<LocationModel> Locations
        {
            get => this.locations;
            set => this.SetValue(ref this.locations, value, true);
        }

        public List<AffectedPartyModel> AffectedParties
        {
            get => this.affectedParties;
            set => this.SetValue(ref this.affectedParties, value, true);
        }

        public List<CategoryModel> Categories
        {
            get => this.categories;
            set => this.SetValue(ref this.categories, value, true);
        }

        public IList<LookupItem<string>> AvailableCaseTypes
        {
            get => this.availableCaseTypes;
            set => this.SetValue(ref this.availableCaseTypes, value, true);
        }

        public List<IncidentTypeConstant.IncidentType> AvailableIncidentTypes
        {
            get => this.availableIncidentTypes;
            set => this.SetValue(ref this.availableIncidentTypes, value, true);
        }

        public bool RiskMatrixIsValid
        {
            get => this.riskMatrixIsValid;
            set => this.SetValue(ref riskMatrixIsValid, value);
        }

        /// <summary>
        /// Exposes the model's list of category ids as a single selection. Reading yields its first
        /// entry, or null when the model or the list is null. Writing replaces the whole list with
        /// one id, or with an empty list for null, so any extra ids are dropped. Writes are ignored
        /// while no model is set.
        /// </summary>
        public Guid? CategoryId
        {
            get => this.caseModel?.CategoryIds?.FirstOrDefault();

            set
            {
                if (this.caseModel != null)
                {
                    if (value.HasValue)
                    {
                        this.caseModel.CategoryIds = new List<Guid> { value.Value };
                    }
                    else
                    {
                        this.caseModel.CategoryIds = new List<Guid>();
                    }
                }
            }
        }

        public EditContext EditContext { get; set; }

        public object IncidentTypeConstants { get; private set; }

        /// <summary>
        /// Case type code "OBS" marks an observation, and OnReportTypeChange matches the same
        /// literal. The category dropdown stays disabled until an incident type is picked.
        /// </summary>
        public bool IsObservation => CaseModel.CaseType == "OBS";
        public bool CategoriesDropdownDisabled => CaseModel.IncidentType == null;

        public async Task InitAsync(ModalDialogReference modal)
        {
            this.modal = modal;
            await LoadLookupData();
            // Local time of the machine running this code, set after the lookups load and
            // overwriting any earlier value.
            CaseModel.EventDateTime = System.DateTime.Now;
            RiskMatrixIsValid = await caseStateUiService.ValidateRiskMatrix();
            // IsInitialized flips last, after every await, so it is true only once the lookups and
            // the risk-matrix check have both finished.
            IsInitialized = true;
        }

        public async Task Save()
        {
            // Failed validation leaves the dialog open and the model as entered, so the user can
            // correct it and resubmit.
            if (!EditContext.Validate())
            {
                return;
            }

            // Cleared before the create call. If CreateCaseAsync throws, the modal is not closed
            // and IsInitialized stays false.
            this.IsInitialized = false;
            await this.caseStateUiService.CreateCaseAsync(this.CaseModel);
            this.modal.Close();
        }

        public void Cancel()
        {
            this.IsInitialized = false;
            this.modal.Cancel();
        }

        public void OnReportTypeChange(ChangeEventArgs<string, LookupItem<string>> args)
        {
            // Choosing an observation forces the case public. Other types leave Private as it is,
            // so switching away from OBS does not restore an earlier true.
            if (args.Value == "OBS")
            {
                CaseModel.Private = false;
            }
        }

        /// <summary>
        /// Case and incident types come from static constants. Categories, locations and affected
        /// parties come from the lookup service and are awaited one after another. Deleted
        /// categories are excluded.
        /// </summary>
        private async Task LoadLookupData()
        {
            this.AvailableCaseTypes = CaseTypeConstants.GetItems();
            AvailableIncidentTypes = IncidentTypeConstant.GetValuesAndDescriptionsToList.ToList();
            Categories = await lookupUiService.LoadCategoriesAsync(includeDeleted: false);
            Locations = await lookupUiService.GetLocationsForModal(Guid.Empty);
            this.AffectedParties = await this.lookupUiService.LoadAffectedPartiesAsync();
        }
    }
}
