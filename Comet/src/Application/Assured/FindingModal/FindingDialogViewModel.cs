/*
 * Backs the finding dialog: it loads one audit finding with its question, lookups and root maps,
 * lets the view edit a flat copy of the finding's fields, and saves, reverts or deletes it.
 * InitAsync subscribes to the audit, reference-file, action, question, tag and criteria streams,
 * then InitialiseStates loads the rest and copies the finding into the Finding* properties. Before
 * validating or saving, MapPropertiesToFinding writes those properties back into Finding, which is
 * the model the EditContext validates. RevertToOriginalState copies originalFinding into Finding
 * and back out again, so discards and successful saves both leave Finding and the view properties
 * in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Comet.Common.Enums;
using Comet.DialogSystem;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Model.Models.AssuredAction;
using Comet.Shared.Abstractions;
using Syncfusion.Blazor.Navigations;
using Comet.Services.Interface;
using System.Reactive.Disposables;
using Comet.Model.Audit;
using Comet.Model.AuditSectionQuestion;
using Comet.Model.AuditCriteria;
using Comet.Model.AuditFindingNote;
using Comet.Model.AuditFindingType;
using Comet.Model.AuditReferenceFile;
using Comet.Model.AuditSectionQuestionFindingDocument;
using Comet.Model.NotepadRootMap;
using Comet.Model.ScoringSet;
using Microsoft.AspNetCore.Components.Forms;
using Comet.Model.Tag;
using System.Reactive.Linq;

namespace Comet.Application.Assured.FindingModal
{
    public class FindingDialogViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Holds every subscription made in InitAsync so that Dispose ends them together.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new();
        private readonly IAuditStateUiService auditStateUiService;
        private readonly IQuestionUiService questionUiService;
        private readonly IFindingUiService findingUiService;
        private readonly IAssuredModalUiService assuredModalUiService;
        private readonly IToastUiService toastUiService;
        
        private AuditModel audit;
        /// <summary>
        /// Public backing field for RootMapTab; FilterRootMaps sets it through the property.
        /// </summary>
        public int rootMapTab;
        
        public string ScoreDisabledMessage = "Your Audit Template does not have a Finding scoring set.";
        
        /// <summary>
        /// The model the EditContext validates; the view edits the separate Finding* properties, so
        /// the two only agree after a mapping call.
        /// </summary>
        private AuditSectionQuestionFindingModel finding;
        
        private string findingName;
        private Guid? findingTypeId;
        private Guid? findingScoreId;
        private Guid[] findingTagIds;
        private string findingDescription;
        private string findingEvidence;
        private string findingScoreColour;
        private string findingScoreName;

        private EditContext editContext;

        private AuditSectionQuestionModel currentQuestion;
        private List<AuditSectionQuestionFindingDocumentModel> documents;
        
        private List<AuditFindingNoteModel> notes;
        private List<AssuredActionModel> actions;
        
        private ModalDialogReference modalDialogReference;
        
        private bool isEdit;
        private bool isReadOnly;
        private bool findingAndQuestionLoaded;
        private string questionString;
        private string complianceString;
        private string auditSampleString;
        private string auditorsCommentaryString;
        private bool referenceDocumentsVisible;
        private bool attachmentVisible;
        private bool actionsVisible;

        private bool isSaving;
        private bool isCreating;

        private Guid findingId;
        
        private IEnumerable<ScoreModel> scores;
        private IEnumerable<AuditFindingTypeModel> findingTypes;
        private IEnumerable<TagModel> tags;
        private IEnumerable<AuditCriteriaModel> auditCriteria;
        private List<AuditReferenceFileModel> referenceFiles;
        
        /// <summary>
        /// One inner list per root map tab, indexed by the tab number passed to FilterRootMaps.
        /// </summary>
        private List<List<NotepadRootMapModel>> rootMapCategories;
        /// <summary>
        /// The inner list of RootMapCategories for the tab in RootMapTab, or an empty list when
        /// there are no categories.
        /// </summary>
        private List<NotepadRootMapModel> filteredRootMapCategories;

        private bool scoringSetAssigned;

        public int RootMapTab
        {
            get => rootMapTab;
            set => SetValue(ref rootMapTab, value);
        }

        public AuditSectionQuestionFindingModel Finding
        {
            get => finding;
            set => SetValue(ref finding, value, raisePropertyChanged: true);
        }

        public string FindingName
        {
            get => findingName;
            set => SetValue(ref findingName, value);
        }

        public Guid? FindingTypeId
        {
            get => findingTypeId;
            set => SetValue(ref findingTypeId, value);
        }

        public Guid? FindingScoreId
        {
            get => findingScoreId;
            set => SetValue(ref findingScoreId, value);
        }

        public Guid[] FindingTagIds
        {
            get => findingTagIds;
            set => SetValue(ref findingTagIds, value);
        }

        public string FindingDescription
        {
            get => findingDescription;
            set => SetValue(ref findingDescription, value);
        }

        public string FindingEvidence
        {
            get => findingEvidence;
            set => SetValue(ref findingEvidence, value);
        }

        public string FindingScoreColour
        {
            get => findingScoreColour;
            set => SetValue(ref findingScoreColour, value);
        }

        public string FindingScoreName
        {
            get => findingScoreName;
            set => SetValue(ref findingScoreName, value);
        }

        public AuditSectionQuestionModel CurrentQuestion
        {
            get => currentQuestion;
            set => SetValue(ref currentQuestion, value, raisePropertyChanged: true);
        }

        public List<AuditSectionQuestionFindingDocumentModel> Documents
        {
            get => documents;
            set => SetValue(ref documents, value, raisePropertyChanged: true);
        }

        public List<AuditFindingNoteModel> Notes
        {
            get => notes;
            set => SetValue(ref notes, value, raisePropertyChanged: true);
        }

        public List<AssuredActionModel> Actions
        {
            get => actions;
            set => SetValue(ref actions, value, raisePropertyChanged: true);
        }

        public IEnumerable<ScoreModel> FindingScores
        {
            get => scores;
            set => SetValue(ref scores, value, raisePropertyChanged: true);
        }

        public IEnumerable<AuditFindingTypeModel> FindingTypes
        {
            get => findingTypes;
            set => SetValue(ref findingTypes, value, raisePropertyChanged: true);
        }

        public IEnumerable<TagModel> Tags
        {
            get => tags;
            set => SetValue(ref tags, value, raisePropertyChanged: true);
        }

        public IEnumerable<AuditCriteriaModel> AuditCriteria
        {
            get => auditCriteria;
            set => SetValue(ref auditCriteria, value, raisePropertyChanged: true);
        }

        public List<AuditReferenceFileModel> ReferenceFiles
        {
            get => referenceFiles;
            set => SetValue(ref referenceFiles, value, raisePropertyChanged: true);
        }

        public List<List<NotepadRootMapModel>> RootMapCategories
        {
            get => rootMapCategories;
            set => SetValue(ref rootMapCategories, value, raisePropertyChanged: true);
        }

        public List<NotepadRootMapModel> FilteredRootMapCategories
        {
            get => filteredRootMapCategories;
            set => SetValue(ref filteredRootMapCategories, value, raisePropertyChanged: true);
        }

        public bool IsReadOnly
        {
            get => isReadOnly;
            set => SetValue(ref isReadOnly, value);
        }

        public bool IsEdit
        {
            get => isEdit;
            set => SetValue(ref isEdit, value);
        }

        public bool FindingAndQuestionLoaded
        {
            get => findingAndQuestionLoaded;
            set => SetValue(ref findingAndQuestionLoaded, value);
        }

        public string QuestionString
        {
            get => questionString;
            set => SetValue(ref questionString, value);
        }

        public string ComplianceString
        {
            get => complianceString;
            set => SetValue(ref complianceString, value);
        }

        public string AuditSampleString
        {
            get => auditSampleString;
            set => SetValue(ref auditSampleString, value);
        }

        public string AuditorsCommentaryString
        {
            get => auditorsCommentaryString;
            set => SetValue(ref auditorsCommentaryString, value);
        }

        public bool ReferenceDocumentsVisible
        {
            get => referenceDocumentsVisible;
            set => SetValue(ref referenceDocumentsVisible, value);
        }

        public bool AttachmentVisible
        {
            get => attachmentVisible;
            set => SetValue(ref attachmentVisible, value);
        }
        
        public bool IsSaving
        {
            get => isSaving;
            set => SetValue(ref isSaving, value);
        }
        
        public bool ActionsVisible
        {
            get => actionsVisible;
            set => SetValue(ref actionsVisible, value);
        }

        public bool IsCreating
        {
            get => isCreating;
            set => SetValue(ref isCreating, value);
        }

        public EditContext EditContext
        {
            get => editContext;
            set => SetValue(ref editContext, value, raisePropertyChanged: true);
        }

        public Guid FindingId
        {
            get => findingId;
            set => SetValue(ref findingId, value);
        }

        public bool ScoringSetAssigned
        {
            get => scoringSetAssigned;
            set => SetValue(ref scoringSetAssigned, value);
        }

        /// <summary>
        /// A placeholder finding and EditContext exist from construction, so both are non-null
        /// before InitAsync replaces them.
        /// </summary>
        public FindingDialogViewModel(IQuestionUiService questionUiService, IFindingUiService findingUiService, IAssuredModalUiService assuredModalUiService, IAuditStateUiService auditStateUiService, IToastUiService toastUiService)
        {
            this.questionUiService = questionUiService;
            this.findingUiService = findingUiService;
            this.assuredModalUiService = assuredModalUiService;
            this.auditStateUiService = auditStateUiService;
            this.toastUiService = toastUiService;
            Finding = new AuditSectionQuestionFindingModel();
            EditContext = new EditContext(Finding);
        }

        /// <summary>
        /// Ends all stream subscriptions added by InitAsync.
        /// </summary>
        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        /// <summary>
        /// Values to restore on discard: a clone of the incoming finding at first, then the service
        /// response after each successful create or update.
        /// </summary>
        private AuditSectionQuestionFindingModel originalFinding;
        
        /// <summary>
        /// Subscriptions come first so the audit and question callbacks can run before the audit is
        /// read below. The clone is taken before Finding is assigned, so edits to the shared
        /// instance do not change the saved baseline.
        /// </summary>
        public async Task InitAsync(AuditSectionQuestionFindingModel incomingFinding, ModalDialogReference modalDialogReference, bool showActions)
        {
            subscriptionSink.Add(auditStateUiService.CurrentAudit.Subscribe(OnNextCurrentAudit));
            subscriptionSink.Add(auditStateUiService.AuditReferenceFiles.Subscribe(OnNextAuditReferenceFiles));
            subscriptionSink.Add(findingUiService.CurrentActions.Subscribe(OnNextCurrentActions));
            subscriptionSink.Add(questionUiService.CurrentQuestion.Subscribe(OnNextCurrentQuestion));
            subscriptionSink.Add(questionUiService.Tags.Subscribe(OnNextTags));
            subscriptionSink.Add(questionUiService.AuditCriteria.Subscribe(OnNextAuditCriteria));
            originalFinding = incomingFinding.Clone();
            Finding = incomingFinding;
            ActionsVisible = showActions;
            EditContext = new EditContext(Finding);
            this.modalDialogReference = modalDialogReference;
            // Reads the audit assigned by the CurrentAudit subscription above. The dialog is
            // read-only when the finding has an investigation, or when the audit is complete,
            // archived or deleted.
            IsReadOnly = Finding.InvestigationId.HasValue || audit.Status == AuditStatusEnum.Status.Complete || audit.Archived || audit.IsDeleted;
            await InitialiseStates();
            // Called after InitialiseStates has copied the finding into the flat properties.
            // FindingEvidence, FindingScoreColour and FindingScoreName are not in this list.
            EnableChangeTracking(propertiesToTrack: [nameof(FindingName), nameof(FindingTypeId), nameof(FindingScoreId), nameof(FindingTagIds), nameof(FindingDescription)]);
        }

        /// <summary>
        /// Order matters here. The question service is initialised before the question is loaded,
        /// and MapFindingProperties runs before FindingAndQuestionLoaded is computed so the view
        /// has values when it reports loaded.
        /// </summary>
        public async Task InitialiseStates()
        {
            await questionUiService.InitAsync(audit.AuditId, audit.AuditTemplateQuestionScoringSetId);
            // Loading the question pushes a value through questionUiService.CurrentQuestion, which
            // reaches OnNextCurrentQuestion and fills the question strings.
            await questionUiService.LoadCurrentQuestion(Finding.AuditSectionQuestionId);
            FindingTypes = await findingUiService.GetFindingTypes();
            FindingScores = audit.AuditTemplateFindingScoringSetScores;
            RootMapCategories = await findingUiService.GetCategorisedNotepadRootMaps(audit.AuditId);
            MapFindingProperties();
            FindingAndQuestionLoaded = Finding != null && CurrentQuestion != null;
            await findingUiService.LoadFindingActions();
            // A new finding has an empty id. For example, Guid.Empty gives IsCreating true, so
            // AddOrUpdateFinding creates instead of updating.
            IsCreating = Finding.AuditSectionQuestionFindingId == Guid.Empty;
            ScoringSetAssigned = audit.AuditTemplateFindingScoringSetScores.Any();
            // Opens on the first tab's root maps.
            FilterRootMaps(0);
        }

        private void OnNextCurrentAudit(AuditModel incominCurrentAudit)
        {
            // A null audit becomes an empty AuditModel, so later reads of audit members do not hit
            // a null audit.
            audit = incominCurrentAudit ?? new AuditModel();
        }

        private void OnNextCurrentActions(List<AssuredActionModel> incomingCurrentActions)
        {
            Actions = incomingCurrentActions;
        }

        public void OnNextAuditReferenceFiles(List<AuditReferenceFileModel> incomingReferenceFiles)
        {
            ReferenceFiles = incomingReferenceFiles;
        }

        /// <summary>
        /// A null question clears CurrentQuestion but leaves the previous question strings
        /// unchanged.
        /// </summary>
        public void OnNextCurrentQuestion(AuditSectionQuestionModel incomingCurrentQuestion)
        {
            CurrentQuestion = incomingCurrentQuestion;
            if (CurrentQuestion != null)
            {
                MapQuestionProperties();
            }

        }

        public void OnNextTags(List<TagModel> incomingTags)
        {
            Tags = incomingTags;
        }

        /// <summary>
        /// Keeps only criteria whose id is listed on the current audit. Where is lazy, so the
        /// filter runs each time AuditCriteria is enumerated and reads audit as it is at that
        /// moment.
        /// </summary>
        public void OnNextAuditCriteria(List<AuditCriteriaModel> incomingAuditCriteria)
        {
            AuditCriteria = incomingAuditCriteria.Where(x => audit.AuditCriteriaIds.Contains(x.AuditCriteriaId));
        }

        /// <summary>
        /// Deletion is refused with an error toast while actions are attached or an investigation
        /// exists. A null action list does not block, because null?.Count &gt; 0 is false.
        /// </summary>
        public async Task ShowDeleteConfirmation()
        {
            if (actions?.Count > 0)
            {
                toastUiService.ShowError("Cannot delete Finding", "Actions are associated with this Finding");
                return;
            }
            if (Finding.InvestigationId != null)
            {
                toastUiService.ShowError("Cannot delete Finding", "This Finding has been sent for investigation");
                return;
            }

            bool confirmed =
                await assuredModalUiService.ConfirmYesNoAsync($"Delete {Finding.Name}", $"Are you sure you want to delete this Finding? This cannot be undone.");
            if (!confirmed) return;
            // The audit is refreshed before the dialog closes so the caller sees the finding
            // removed.
            await DeleteAuditSectionQuestionFinding(Finding.AuditSectionQuestionFindingId);
            await auditStateUiService.RefreshAuditAsync();
            modalDialogReference.Close();

        }
        
        /// <summary>
        /// Unsaved tracked edits trigger a prompt. "Save Changes" validates and saves, but an
        /// invalid form returns without closing. "Discard" restores the baseline values into
        /// Finding, then closes.
        /// </summary>
        public async Task Close()
        {
            // Copies the view values into Finding so the dirty check and validation see the
            // current edits.
            MapPropertiesToFinding();
            if (IsAnyTrackedPropertyDirty()) 
            {
                bool saveAndClose = await assuredModalUiService.ConfirmYesNoAsync(
                    "Unsaved Changes",
                    "You have unsaved changes, do you want to save them before closing?", "Save Changes", "Discard");
                if (saveAndClose)
                {
                    if (EditContext.Validate())
                    {
                        // Cleared before saving; Save validates again after remapping.
                        FindingAndQuestionLoaded = false;
                        await Save();
                    }
                    else return;
                }
                else
                {
                    RevertToOriginalState();
                }
            }

            modalDialogReference.Close();
        }
        
        /// <summary>
        /// Maps the view values into Finding, stops if the EditContext finds errors, then creates
        /// or updates and resets change tracking.
        /// </summary>
        public async Task Save()
        {
            MapPropertiesToFinding();
            if (!EditContext.Validate()) return;
            await SubmitForm();
            ResetChanges();
        }
        
        /// <summary>
        /// Chooses by IsCreating, which InitialiseStates sets from an empty finding id and a
        /// successful create clears.
        /// </summary>
        public async Task AddOrUpdateFinding()
        {
            if (IsCreating)
            {
                await CreateAuditSectionQuestionFinding(Finding);
            }
            else
            {
                await UpdateAuditSectionQuestionFinding(Finding);
            }
        }
        
        /// <summary>
        /// The question id is taken from the loaded question, so CurrentQuestion must be set before
        /// a create. A response with an empty id is treated as failure; it shows an error toast and
        /// leaves IsCreating true, so the next save tries to create again.
        /// </summary>
        public async Task CreateAuditSectionQuestionFinding(AuditSectionQuestionFindingModel model)
        {
            model.AuditSectionQuestionId = CurrentQuestion.AuditSectionQuestionId;
            var response = await findingUiService.CreateFindingAsync(model);
            if (response.AuditSectionQuestionFindingId != Guid.Empty)
            {
                await auditStateUiService.RefreshAuditAsync();
                findingUiService.LoadCurrentFinding(response);
                // The response becomes the new baseline. The id is copied into Finding before the
                // revert, so MapFindingProperties then sets FindingId and turns IsEdit true.
                originalFinding = response;
                Finding.AuditSectionQuestionFindingId = response.AuditSectionQuestionFindingId;
                RevertToOriginalState();
                toastUiService.ShowToast("Finding saved", "The Finding has been successfully created", ToastEnum.ToastStyle.Success);
                // Later saves of this dialog now go through UpdateAuditSectionQuestionFinding.
                IsCreating = false;
            }
            else
            {
                toastUiService.ShowToast("Oops!", "We could not add a finding at this time, please try again later", ToastEnum.ToastStyle.Error);
            }
        }
        
        /// <summary>
        /// Same success test as create, an id other than Guid.Empty in the response. On success the
        /// response becomes the baseline and is copied back into Finding and the view properties.
        /// </summary>
        public async Task UpdateAuditSectionQuestionFinding(AuditSectionQuestionFindingModel updateModel)
        {
            var response = await findingUiService.UpdateFindingAsync(updateModel);
            if (response.AuditSectionQuestionFindingId != Guid.Empty)
            {
                await auditStateUiService.RefreshAuditAsync();
                originalFinding = response;
                RevertToOriginalState();
                toastUiService.ShowToast("Finding saved", "The Finding has been successfully updated", ToastEnum.ToastStyle.Success);
            }
            else
            {
                toastUiService.ShowToast("Oops!", "We could not update this finding at this time, please try again later", ToastEnum.ToastStyle.Error);   
            }
        }

        /// <summary>
        /// When RootMapCategories is null or empty, the filtered list is empty for any tab.
        /// Otherwise tab must be a valid index; for example, three category lists allow tabs 0 to
        /// 2.
        /// </summary>
        public void FilterRootMaps(int tab)
        {
            FilteredRootMapCategories = RootMapCategories?.Any() == true ? RootMapCategories[tab] : new List<NotepadRootMapModel>();
            RootMapTab = tab;
        }
        
        /// <summary>
        /// Prevents UI swiping and instead handles it as a selection event 
        /// </summary>
        public async Task Select(SelectingEventArgs args)
        {
            // A swipe cancels the tab change; any other selection goes through the normal tab
            // checks.
            if (!args.IsSwiped) //ignore swipe action
            {
                await OnTabSelecting(args);
            }
            else
            {
                args.Cancel = true;
            }
        }
        
        /// <summary>
        /// Only a move to tab index 1, the notepad tab, is checked, and only when the dialog is
        /// editable. An invalid form cancels the move. A valid form with tracked changes prompts to
        /// save or discard before the tab changes.
        /// </summary>
        public async Task OnTabSelecting(SelectingEventArgs args)
        {
            if (!IsReadOnly)
            {
                if (args.SelectingIndex == 1)
                {
                    MapPropertiesToFinding();
                    if (EditContext.Validate())
                    {
                        if (IsAnyTrackedPropertyDirty()) 
                        {
                            bool saveAndMove = await assuredModalUiService.ConfirmYesNoAsync(
                                "Unsaved Changes",
                                "You have unsaved changes, do you want to save them before moving to the COMET notepad?", "Save Changes", "Discard");
                            if (saveAndMove)
                            {
                                await Save();
                            }
                            else
                            {
                                RevertToOriginalState();
                            }
                        }
                    
                    }
                    else
                    {
                        args.Cancel = true;
                    }

                }
            }
        }
        
        
        /// <summary>
        /// Finding is replaced with an empty model after deletion, so later reads of Finding no
        /// longer refer to the deleted record.
        /// </summary>
        private async Task DeleteAuditSectionQuestionFinding(Guid findingId)
        {
            await findingUiService.DeleteFindingAsync(findingId);
            Finding = new AuditSectionQuestionFindingModel();
            toastUiService.ShowToast("Finding deleted", "The Finding has been successfully deleted", ToastEnum.ToastStyle.Success);
        }

        /// <summary>
        /// IsSaving is true for the whole create or update call.
        /// </summary>
        private async Task SubmitForm()
        {
            IsSaving = true;
            await AddOrUpdateFinding();
            // Clears the saving state through the property so the view is notified.
            IsSaving = false;
        }

        /// <summary>
        /// Copies Finding into the properties the view binds to. IsEdit is true once the finding
        /// has an id other than Guid.Empty.
        /// </summary>
        private void MapFindingProperties()
        {
            FindingId = Finding.AuditSectionQuestionFindingId;
            FindingName = Finding.Name;
            FindingTypeId = Finding.FindingTypeId;
            FindingScoreId = Finding.ScoreId;
            FindingTagIds = Finding.TagIds;
            FindingDescription = Finding.Description;
            FindingEvidence = Finding.Evidence;
            FindingScoreColour = Finding.ScoreColour;
            FindingScoreName = Finding.ScoreName;
            // The documents list is taken directly from the finding, not copied field by field.
            Documents = Finding.AuditSectionQuestionFindingDocuments;
            IsEdit = Finding.AuditSectionQuestionFindingId != Guid.Empty;
        }

        /// <summary>
        /// The reverse of MapFindingProperties for the editable fields. Id, documents and IsEdit
        /// are not written back.
        /// </summary>
        private void MapPropertiesToFinding()
        {
            Finding.Name = FindingName;
            Finding.FindingTypeId = FindingTypeId;
            Finding.ScoreId = FindingScoreId;
            Finding.TagIds = FindingTagIds;
            Finding.Description = FindingDescription;
            Finding.Evidence = FindingEvidence;
            Finding.ScoreColour = FindingScoreColour;
            Finding.ScoreName = FindingScoreName;
        }

        /// <summary>
        /// The question's Evidence field feeds AuditorsCommentaryString.
        /// </summary>
        private void MapQuestionProperties()
        {
            QuestionString = CurrentQuestion.Question;
            AuditSampleString = CurrentQuestion.AuditSample;
            ComplianceString = CurrentQuestion.Compliance;
            AuditorsCommentaryString = CurrentQuestion.Evidence;
        }

        /// <summary>
        /// Restores only the fields that MapPropertiesToFinding writes, then refreshes the view
        /// properties from Finding. After a save, originalFinding is the service response itself,
        /// so this copies the saved values into Finding.
        /// </summary>
        private void RevertToOriginalState()
        {
            Finding.Name = originalFinding.Name;
            Finding.FindingTypeId = originalFinding.FindingTypeId;
            Finding.ScoreId = originalFinding.ScoreId;
            Finding.TagIds = originalFinding.TagIds;
            Finding.Description = originalFinding.Description;
            Finding.Evidence = originalFinding.Evidence;
            Finding.ScoreColour = originalFinding.ScoreColour;
            Finding.ScoreName = originalFinding.ScoreName;
            MapFindingProperties();
        }
    }
}
