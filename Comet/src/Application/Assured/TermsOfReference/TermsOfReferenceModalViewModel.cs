using Comet.Application.Assured.Services.Interfaces;
using Comet.Common.Permissions;
using Comet.Common.Settings;
using Comet.DialogSystem;
using Comet.Model.Audit;
using Comet.Model.AuditCriteria;
using Comet.Model.AuditFunction;
using Comet.Model.AuditTemplate;
using Comet.Model.AuditType;
using Comet.Model.AuditVendor;
using Comet.Model.User;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Utility;
using Microsoft.JSInterop;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace Comet.Application.Assured.TermsOfReference
{
    /// <summary>
    /// ViewModel responsible for managing the Terms of Reference modal functionality.
    /// </summary>
    public class TermsOfReferenceModalViewModel : ViewModelBase
    {
        private readonly IAuditLookupUiService auditLookupUiService;
        private readonly IAuditUiService auditUiService;
        private readonly ClaimsUtility claimsUtility;

        private readonly ILookupUiService lookupUiService;
        private readonly IAuditTeamMemberUiService auditTeamUiService;

        private readonly IJSRuntime jsRuntime;
        /// <summary>
        /// Chooses PDF over Word for the download. It is read once in the constructor, so a later
        /// settings change does not affect an existing instance.
        /// </summary>
        private readonly bool pdfPrint;

        /// <summary>
        /// Index 0 is the content type and index 1 the file extension; the download relies on that
        /// order.
        /// </summary>
        private readonly List<string> wordDoc = new() { "application/msword", ".docx" };
        private readonly List<string> pdf = new() { "application/pdf", ".pdf" };

        private AuditModel audit;
        private List<AuditCriteriaModel> auditCriteria;
        private List<AuditFunctionModel> auditFunctions;
        private List<AuditTemplateModel> auditTemplates;
        private List<AuditTypeModel> auditTypes;
        private List<AuditVendorModel> auditVendors;
        private bool isAuditor;

        private bool isInitialised;
        private bool isLoading;
        private string locationName;
        private List<UserModel> users;
        private List<Guid> auditTeam;
        
        /// <summary>
        /// Holds every lookup subscription made in SubscribeToLookupDataAndLoad so Dispose can end
        /// them together.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new();

        /// <summary>
        /// Initializes a new instance of the <see cref="TermsOfReferenceModalViewModel"/> class.
        /// </summary>
        public TermsOfReferenceModalViewModel(IAuditUiService auditUiService,
            IAuditLookupUiService auditLookupUiService,
            ILookupUiService lookupUiService,
            ClaimsUtility claimsUtility, 
            IAuditTeamMemberUiService auditTeamUiService,
            IJSRuntime jsRuntime,
            IOptionsMonitor<CometSettings> cometSettings)
        {
            this.auditUiService = auditUiService;
            this.auditLookupUiService = auditLookupUiService;
            this.lookupUiService = lookupUiService;
            this.claimsUtility = claimsUtility;
            this.auditTeamUiService = auditTeamUiService;
            this.jsRuntime = jsRuntime;
            this.pdfPrint = cometSettings.CurrentValue.ReportPdf;
        }

        /// <summary>
        /// Gets or sets the associated <see cref="AuditModel"/> entity.
        /// </summary>
        public AuditModel Audit
        {
            get => audit;
            set => SetValue(ref audit, value);
        }

        /// <summary>
        /// Gets or sets the list of <see cref="AuditCriteriaModel"/> entries.
        /// </summary>
        public List<AuditCriteriaModel> AuditCriteria
        {
            get => auditCriteria;
            set => SetValue(ref auditCriteria, value);
        }

        /// <summary>
        /// Gets or sets the collection of <see cref="AuditFunctionModel"/> records.
        /// </summary>
        public List<AuditFunctionModel> AuditFunctions
        {
            get => auditFunctions;
            set => SetValue(ref auditFunctions, value);
        }

        /// <summary>
        /// Gets or sets the list of <see cref="AuditTemplateModel"/> entities.
        /// </summary>
        public List<AuditTemplateModel> AuditTemplates
        {
            get => auditTemplates;
            set => SetValue(ref auditTemplates, value);
        }

        /// <summary>
        /// Gets or sets the list of <see cref="AuditTypeModel"/> entries.
        /// </summary>
        public List<AuditTypeModel> AuditTypes
        {
            get => auditTypes;
            set => SetValue(ref auditTypes, value);
        }

        /// <summary>
        /// Gets or sets the list of <see cref="AuditVendorModel"/> entities.
        /// </summary>
        public List<AuditVendorModel> AuditVendors
        {
            get => auditVendors;
            set => SetValue(ref auditVendors, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the current user has auditor permissions.
        /// </summary>
        public bool IsAuditor
        {
            get => isAuditor;
            set => SetValue(ref isAuditor, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the ViewModel has been initialised.
        /// </summary>
        public bool IsInitialised
        {
            get => isInitialised;
            set => SetValue(ref isInitialised, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the ViewModel is currently loading.
        /// </summary>
        public bool IsLoading
        {
            get => isLoading;
            set => SetValue(ref isLoading, value);
        }

        /// <summary>
        /// Gets or sets the name of the location associated with the audit.
        /// </summary>
        public string LocationName
        {
            get => locationName;
            set => SetValue(ref locationName, value);
        }

        /// <summary>
        /// Gets or sets the list of <see cref="UserModel"/> entries.
        /// </summary>
        public List<UserModel> Users
        {
            get => users;
            set => SetValue(ref users, value);
        }

        /// <summary>
        /// Gets or sets the list of Guids for the <see cref="AuditTeam"/>
        /// </summary>
        public List<Guid> AuditTeam
        {
            get => auditTeam;
            set => SetValue(ref auditTeam, value);
        }

        /// <summary>
        /// Releases resources held by the ViewModel.
        /// </summary>
        public void Dispose()
        {
            // Once disposed, a CompositeDisposable disposes anything added later at once, so
            // calling InitAsync after Dispose leaves the lookup handlers unsubscribed.
            subscriptionSink?.Dispose();
        }

        /// <summary>
        /// Asynchronously initializes the ViewModel with the provided audit ID and modal reference.
        /// </summary>
        public async Task InitAsync(Guid auditId, ModalDialogReference modalDialogReference)
        {
            // Auditor status comes from the evidence-edit permission of the current user's claims.
            IsAuditor = claimsUtility.HasPermissions(AssuredPermissions.CanEditAssuredEvidence);
            IsLoading = true;
            IsInitialised = false;

            // Lookup data is loaded before the audit is fetched, so the two loads run one after
            // the other.
            await SubscribeToLookupDataAndLoad();

            IsLoading = true;
            Audit = await auditUiService.GetByIdAsync(auditId);
            LocationName = audit.LocationName;
            IsLoading = false;
            // Team ids are fetched after IsLoading is cleared, but IsInitialised is set only once
            // they have arrived.
            AuditTeam = await auditTeamUiService.GetTeamMemberIds(Audit.AuditId);
            
            IsInitialised = true;
        }

        private async Task SubscribeToLookupDataAndLoad()
        {
            // The subscriptions are made before the services' InitAsync calls, so values published
            // during loading reach the handlers.
            subscriptionSink.Add(auditLookupUiService.AuditCriteria.Subscribe(OnNextAuditCriteria));
            subscriptionSink.Add(auditLookupUiService.AuditFunctions.Subscribe(OnNextAuditFunctions));
            subscriptionSink.Add(auditLookupUiService.AuditTemplates.Subscribe(OnNextAuditTemplates));
            subscriptionSink.Add(auditLookupUiService.AuditTypes.Subscribe(OnNextAuditTypes));
            subscriptionSink.Add(auditLookupUiService.AuditVendors.Subscribe(OnNextAuditVendors));
            subscriptionSink.Add(lookupUiService.Users.Subscribe(OnNextUsers));

            await auditLookupUiService.InitAsync();
            await lookupUiService.InitAsync();
        }

        private void OnNextAuditCriteria(List<AuditCriteriaModel> auditCriteria)
        {
            AuditCriteria = auditCriteria;
        }

        private void OnNextAuditFunctions(List<AuditFunctionModel> auditFunctions)
        {
            AuditFunctions = auditFunctions;
        }

        private void OnNextAuditTemplates(List<AuditTemplateModel> auditTemplates)
        {
            AuditTemplates = auditTemplates;
        }

        private void OnNextAuditTypes(List<AuditTypeModel> auditTypes)
        {
            AuditTypes = auditTypes;
        }

        private void OnNextAuditVendors(List<AuditVendorModel> auditVendors)
        {
            AuditVendors = auditVendors;
        }

        private void OnNextUsers(List<UserModel> users)
        {
            Users = users;
        }

        /// <summary>
        /// Generates and downloads the Terms of Reference document.
        /// </summary>
        public async void DownloadTermsOfReference()
        {
            // This needs Audit to be loaded by InitAsync first.
            byte[] tOR = await auditUiService.GenerateTermsOfReferenceReport(Audit.AuditId);
            // file[0] is the content type and file[1] the extension, as laid out in the pdf and
            // wordDoc lists.
            var file = pdfPrint ? pdf : wordDoc;
            await jsRuntime.InvokeVoidAsync("downloadFromByteArray",
                                             new
                                             {
                                                 ByteArray = tOR,
                                                 FileName =
                                                         $"COMET_Audit_{System.Text.RegularExpressions.Regex.Replace(Audit.Title, "[^a-zA-Z0-9_]+", "")}_{DateTime.Now.ToString("ddMMMyyyy")}{file[1]}",
                                                 ContentType = file[0]
                                             });
        }
    }
}
