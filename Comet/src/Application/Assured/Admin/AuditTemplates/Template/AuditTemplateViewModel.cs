/*
 * Holds the state behind an audit template edit form and hands user actions on to the template,
 * scoring set, modal and toast services. InitAsync must run first: it subscribes to the template
 * service's CurrentTemplate stream and the ScoringSets stream, loads every scoring set, then
 * either builds a blank template or asks the service to load an existing one. A loaded template
 * reaches this class only through OnNextTemplate, which fills AuditTemplate, the two toggles,
 * EditContext and the attachment count. SaveTemplateAsync validates through EditContext, rejects a
 * name another template already uses, and then creates or updates. Both subscriptions live in one
 * CompositeDisposable, which Dispose releases after clearing the service's selections.
 */
using Comet.Application.Assured.Services.Interfaces;
using Comet.Model;
using Comet.Model.AuditTemplate;
using Comet.Model.ScoringSet;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Admin.AuditTemplates.Template
{
    public class AuditTemplateViewModel : ViewModelBase, IAuditTemplateViewModel, IDisposable
    {
        #region Private Fields

        private readonly IAssuredModalUiService assuredModalUiService;
        private readonly IScoringSetUiService scoringSetUiService;
        private readonly IAuditTemplateUiService templateUiService;
        private readonly IToastUiService toastUiService;
        private int attachmentCount;
        private AuditTemplateModel auditTemplate;
        private EditContext editContext;
        private bool isEdit;
        private bool isInitialised;
        /// <summary>
        /// Collects the subscriptions made in InitAsync so that Dispose can end them all in one
        /// call.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();
        private List<ScoringSetModel> scoringSets;
        private bool showIdenticalNameError = false;
        private bool approvalRequired;
        private bool reviewRequired;

        #endregion Private Fields

        #region Public Constructors

        public AuditTemplateViewModel(IAuditTemplateUiService templateUiService,
            IAssuredModalUiService assuredModalUiService, IScoringSetUiService scoringSetUiService, IToastUiService toastUiService)
        {
            this.scoringSetUiService = scoringSetUiService;
            this.templateUiService = templateUiService;
            this.assuredModalUiService = assuredModalUiService;
            this.toastUiService = toastUiService;
        }

        #endregion Public Constructors

        #region Public Properties

        public int AttachmentCount
        {
            get => attachmentCount;
            set => SetValue(ref attachmentCount, value);
        }

        public AuditTemplateModel AuditTemplate
        {
            get => auditTemplate;
            set => SetValue(ref auditTemplate, value, true);
        }

        public EditContext EditContext
        {
            get => editContext;
            set => SetValue(ref editContext, value, true);
        }

        public bool IsEdit
        {
            get => isEdit;
            set => SetValue(ref isEdit, value);
        }

        public bool IsInitialised
        {
            get => isInitialised;
            set => SetValue(ref isInitialised, value);
        }

        public List<ScoringSetModel> ScoringSets
        {
            get => scoringSets;
            set => SetValue(ref scoringSets, value, true);
        }

        public bool ShowIdenticalNameError
        {
            get
            {
                return showIdenticalNameError;
            }
            set => SetValue(ref showIdenticalNameError, value);
        }

        public bool ApprovalRequired
        {
            get => approvalRequired;
            set => SetValue(ref approvalRequired, value);
        }

        public bool ReviewRequired
        {
            get => reviewRequired;
            set => SetValue(ref reviewRequired, value);
        }

        #endregion Public Properties

        #region Public Methods

        public void Dispose()
        {
            templateUiService.ClearSelections();
            subscriptionSink?.Dispose();
        }

        public async Task InitAsync(Guid? auditTemplateId)
        {
            // Subscribing before the load calls matters for an existing template: that branch
            // assigns nothing itself, so AuditTemplate is filled only when CurrentTemplate
            // delivers a value to OnNextTemplate.
            subscriptionSink.Add(templateUiService.CurrentTemplate.Subscribe(OnNextTemplate));
            subscriptionSink.Add(scoringSetUiService.ScoringSets.Subscribe(OnNextScoringSets));
            await scoringSetUiService.LoadAllScoringSetsAsync();
            await LoadTemplateOrPrepareNewTemplate(auditTemplateId);

            // Set only after both awaits finish, so if either load throws, IsInitialised stays
            // false.
            IsInitialised = true;
        }

        public void OnNextScoringSets(List<ScoringSetModel> scoringSets)
        {
            ScoringSets = scoringSets;
        }

        /// <summary>
        /// Every template arriving here is treated as an edit. A new EditContext is built so that
        /// validation binds to this model instance, and the flags are copied into the view
        /// properties that the toggle methods flip alongside the model.
        /// </summary>
        public void OnNextTemplate(AuditTemplateModel auditTemplateModel)
        {
            AuditTemplate = auditTemplateModel;
            ApprovalRequired = AuditTemplate.ApprovalRequired;
            ReviewRequired = AuditTemplate.ReviewRequired;
            EditContext = new EditContext(AuditTemplate);
            IsEdit = true;
            // A null or empty file list gives 0; a list of three files gives 3.
            AttachmentCount = auditTemplateModel.AuditReferenceFiles?.Any() == true ? auditTemplateModel.AuditReferenceFiles.Count : 0;
        }

        public async Task SaveTemplateAsync()
        {
            // Cleared before validating, so an error left over from an earlier save disappears
            // once the name is accepted.
            ShowIdenticalNameError = false;
            bool isValid = EditContext.Validate();

            // If validation fails nothing is saved and no service is called; the EditContext's
            // validation messages are the only feedback.
            if (isValid)
            {
                //Create new template
                if (AuditTemplate.AuditTemplateId == Guid.Empty)
                {
                    //check for existing template name
                    bool nameExists = await templateUiService.CheckIfTemplateNameExists(AuditTemplate.Name);
                    if (nameExists)
                    {
                        ShowIdenticalNameError = true;
                        return;
                    }
                    await templateUiService.CreateAuditTemplateAsync(AuditTemplate);
                }

                //Update existing template
                else
                {
                    // The stored copy is fetched only to compare names: renaming "A" to "B" checks
                    // whether "B" exists, while saving with "A" unchanged skips the check, so the
                    // template is not reported as a duplicate of itself.
                    AuditTemplateModel auditTemplateBeforeEdit = await templateUiService.GetAuditTemplateById(AuditTemplate.AuditTemplateId);
                    //check for existing template name
                    if (AuditTemplate.Name != auditTemplateBeforeEdit.Name)
                    {
                        bool nameExists = await templateUiService.CheckIfTemplateNameExists(AuditTemplate.Name);
                        if (nameExists)
                        {
                            ShowIdenticalNameError = true;
                            return;
                        }
                        await templateUiService.UpdateAuditTemplateAsync(AuditTemplate);
                    }
                    else
                    {


                        await templateUiService.UpdateAuditTemplateAsync(AuditTemplate);
                    }
                }
            }
        }

        public async Task ShowAttachmentsModalAsync()
        {
            // An empty id marks a template that has not been saved, so a warning toast is shown
            // instead of the attachments modal.
            if (AuditTemplate.AuditTemplateId == Guid.Empty)
            {
                toastUiService.ShowWarning("Warning", "Please Save your template before adding attachments");
                return;
            }
            await assuredModalUiService.ShowSupportingAttachmentsModal(AuditTemplate.AuditTemplateId);
        }

        /// <summary>
        /// The view property and the model field are flipped separately, so they stay equal only
        /// because OnNextTemplate starts them equal. Turning approval off also forces review off;
        /// turning approval back on leaves review off.
        /// </summary>
        public void ToggleApprovalRequired()
        {
            ApprovalRequired = !ApprovalRequired;
            AuditTemplate.ApprovalRequired = !AuditTemplate.ApprovalRequired;
            if (!ApprovalRequired)
            {
                this.ReviewRequired = false;
                this.AuditTemplate.ReviewRequired = false;
            }
        }

        /// <summary>
        /// Flips review without checking approval, so callers decide whether review may be turned
        /// on while approval is off.
        /// </summary>
        public void ToggleReviewRequired()
        {
            ReviewRequired = !ReviewRequired;
            AuditTemplate.ReviewRequired = !AuditTemplate.ReviewRequired;
        }

        public void ToggleCanEdit()
        {
            AuditTemplate.CanEdit = !AuditTemplate.CanEdit;
        }
        private async Task LoadTemplateOrPrepareNewTemplate(Guid? auditTemplateId)
        {
            // A null id and Guid.Empty both mean a new template, because GetValueOrDefault of a
            // null Guid? returns Guid.Empty.
            if (auditTemplateId.GetValueOrDefault() == Guid.Empty) //new template
            {
                AuditTemplate = new AuditTemplateModel();
                EditContext = new EditContext(AuditTemplate);
                IsEdit = false;
                templateUiService.ClearSelections();
                AttachmentCount = 0;
            }
            else
            {
                // Nothing is assigned here; the loaded template comes back through the
                // CurrentTemplate subscription into OnNextTemplate, which also sets IsEdit to
                // true.
                await templateUiService.LoadTemplateAsync(auditTemplateId.GetValueOrDefault());
            }
        }

        #endregion Public Methods

        #region ViewModelBase

        /// <summary>
        /// These explicit interface members pass change tracking through to ViewModelBase and can
        /// be called only through an IAuditTemplateViewModel reference, not on the class type.
        /// </summary>
        void IAuditTemplateViewModel.DisableChangeTracking()
        {
            base.DisableChangeTracking();
        }

        void IAuditTemplateViewModel.EnableChangeTracking(string[] propertyNames)
        {
            base.EnableChangeTracking(propertyNames);
        }

        bool IAuditTemplateViewModel.IsAnyTrackedPropertyDirty()
        {
            return base.IsAnyTrackedPropertyDirty();
        }

        bool IAuditTemplateViewModel.IsDirty(string propertyName)
        {
            return base.IsDirty(propertyName);
        }

        void IAuditTemplateViewModel.ResetChanges()
        {
            base.ResetChanges();
        }

        #endregion ViewModelBase
    }
}
