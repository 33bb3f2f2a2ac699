/*
 * Drives the page that creates or edits a single question set. Init loads the set, or starts a
 * blank one when the id is Guid.Empty, and sorts its questions by Order. It then builds a fresh
 * EditContext with a validation store and handlers, and loads the categories allowed by the set's
 * incident types. Each field change sets SaveAndCancelEnabled from EditContext.IsModified. That
 * flag enables Save and Cancel and also decides whether the navigation handler, registered in the
 * constructor and released in Dispose, asks before leaving. Save and Cancel both finish by calling
 * Init again, which discards the old EditContext. Custom validation requires a toggle question's
 * two labels to differ.
 */
using Comet.Common.Constants;
using Comet.Common.Helpers;
using Comet.Model.Category;
using Comet.Model.Models.QuestionSet;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.UiServices.Interface;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Routing;

namespace Comet.Application.IncidentManagement.Admin.QuestionSet
{
    public class QuestionSetViewModel : ViewModelBase, IDisposable
    {
        private readonly IQuestionSetUiSerivce questionSetUiSerivce;
        private readonly ICometModalUiService modalUiService;
        private readonly ILookupUiService lookupUiService;
        private readonly IToastUiService toastUiService;
        private readonly IDisposable navigationRegistration;
        private bool saveAndCancelEnabled;
        private bool isNewQuestionSet;
        private QuestionSetModel questionSet;
        private EditContext editContext;
        private ValidationMessageStore messageStore;
        private List<CategoryModel> categories;

        public QuestionSetViewModel(
            IQuestionSetUiSerivce questionSetUiSerivce,
            ILookupUiService lookupUiService,
            ICometModalUiService modalUiService,
            NavigationManager navigationManager,
            IToastUiService toastUiService)
        {
            this.questionSetUiSerivce = questionSetUiSerivce;
            this.modalUiService = modalUiService;
            this.toastUiService = toastUiService;
            this.lookupUiService = lookupUiService;

            // The returned registration must be disposed to unregister the handler; Dispose does
            // this.
            navigationRegistration = navigationManager.RegisterLocationChangingHandler(this.ConfirmDiscardChanges);
        }

        public bool IsNewQuestionSet
        {
            get => isNewQuestionSet;
            set => SetValue(ref isNewQuestionSet, value);
        }

        public QuestionSetModel QuestionSet
        {
            get => questionSet; 
            set => SetValue(ref questionSet, value, true);
        }

        public EditContext EditContext
        {
            get => editContext; 
            set => SetValue(ref editContext, value, true);
        }

        public List<CategoryModel> FilteredCategories
        {
            get => categories; 
            set => SetValue(ref categories, value, true);
        }

        public bool SaveAndCancelEnabled
        {
            get => saveAndCancelEnabled;
            set => SetValue(ref saveAndCancelEnabled, value);
        }

        public void Dispose()
        {
            navigationRegistration.Dispose();
        }

        public async Task Init(Guid questionSetId)
        {
            IsNewQuestionSet = (questionSetId == Guid.Empty);

            // Assigns the backing field, so the QuestionSet setter and its notification are
            // skipped here.
            this.questionSet = this.IsNewQuestionSet
                ? new QuestionSetModel()
                : await this.questionSetUiSerivce.GetQuestionSet(questionSetId);

            this.SortQuestions(this.questionSet);

            // A new EditContext on each Init resets the modified state, and the handlers below are
            // attached to that new context only.
            EditContext = new EditContext(QuestionSet);

            EditContext.OnFieldChanged += (_, _) => { SaveAndCancelEnabled = EditContext.IsModified(); };
            EditContext.OnValidationRequested += HandleValidationRequested;
            EditContext.OnFieldChanged += OnFieldChanged;

            // Created after the handlers are attached; HandleValidationRequested uses a null check
            // on this store.
            messageStore = new ValidationMessageStore(EditContext);

            await LoadFilteredCategories();
        }

        public async Task LoadFilteredCategories()
        {
            var categories = await lookupUiService.LoadCategoriesAsync();

            // A null or empty incident type list allows every category. Otherwise a category is
            // kept if it has no incident types or shares one with the set: for set types ["A"],
            // categories with [] and ["A","B"] are kept and ["B"] is dropped.
            if (this.QuestionSet.QuestionSetIncidentTypes?.Count is null or 0)
                this.FilteredCategories = categories;
            else
                this.FilteredCategories =
                    categories.Where(x => x.IncidentTypes.Count == 0 || x.IncidentTypes.Any(a => this.QuestionSet.QuestionSetIncidentTypes.Contains(a))).ToList();
        }

        public async Task OnEventTypeChanged()
        {
            await LoadFilteredCategories();

            // Drops selected categories that are no longer allowed: with selected ids {1,2} and
            // only 1 allowed, the result is {1}. Intersect also removes duplicates, and a null
            // selection stays null.
            this.QuestionSet.CategoryIds = this.QuestionSet.CategoryIds?.Intersect(this.FilteredCategories.Select(x => x.CategoryId)).ToList();
        }

        /// <summary>
        /// Uses the filter from before the removal. Removing "A" while ["B"] remains deselects a
        /// category tied only to ["A"] but keeps ["A","B"] and []; when no types remain nothing is
        /// deselected, matching the unfiltered list.
        /// </summary>
        public void OnEventTypeRemove(LookupItem<string> args)
        {
            var incidentTypesLeft = this.QuestionSet.QuestionSetIncidentTypes.Except(new List<string>() { args.Value }).ToList();

            if (incidentTypesLeft.Any())
            {
                var filteredCategories = this.FilteredCategories.Where(x => x.IncidentTypes.Contains(args.Value) && !x.IncidentTypes.Any(y => incidentTypesLeft.Contains(y))).ToList();

                this.QuestionSet.CategoryIds = this.QuestionSet.CategoryIds?.Except(filteredCategories.Select(x => x.CategoryId)).ToList();
            }
        }

        public void AddQuestion()
        {
            // A new question gets Order equal to the current count, e.g. 3 after orders 0–2, so it
            // sorts last.
            this.questionSet.Questions.Add(new ToggleQuestionModel
            {
                Type = "TOG",
                Order = this.questionSet.Questions.Count
            });

            // Notifying the change marks the edit context modified and fires OnFieldChanged, which
            // turns on Save and Cancel.
            this.EditContext.NotifyFieldChanged(FieldIdentifier.Create(() => this.QuestionSet.Questions));
        }

        public void RemoveQuestion(QuestionModel question)
        {
            this.questionSet.Questions.Remove(question);
            this.EditContext.NotifyFieldChanged(FieldIdentifier.Create(() => this.QuestionSet.Questions));
        }

        /// <summary>
        /// The old question is removed, then a model of the chosen type is built from it; an
        /// unrecognised type code leaves the question removed with nothing added.
        /// </summary>
        public void ChangeType((string, QuestionModel) context)
        {
            this.RemoveQuestion(context.Item2);

            switch (context.Item1)
            {
                case "TXT":
                    this.questionSet.Questions.Add(new TextQuestionModel(context.Item2));
                    break;
                case "TOG":
                    this.questionSet.Questions.Add(new ToggleQuestionModel(context.Item2));
                    break;
                case "DAT":
                    this.questionSet.Questions.Add(new DateQuestionModel(context.Item2));
                    break;
                case "DRO":
                    this.questionSet.Questions.Add(new DropdownQuestionModel(context.Item2));
                    break;
                case "NUM":
                    this.questionSet.Questions.Add(new NumberQuestionModel(context.Item2));
                    break;
            }

            // Re-sorting returns the replacement to its old slot when it carries the old
            // question's Order.
            this.questionSet.Questions = this.questionSet.Questions.OrderBy(q => q.Order).ToList();
        }

        public void UpdateOrder()
        {
            // Renumbers the questions 0..n-1 in their current list order, for example after they
            // are reordered.
            for (var i = 0; i < this.questionSet.Questions.Count; i++)
            {
                this.QuestionSet.Questions[i].Order = i;
            }

            this.EditContext.NotifyFieldChanged(FieldIdentifier.Create(() => this.QuestionSet.Questions));
        }

        public async Task Cancel()
        {
            if (await this.modalUiService.ConfirmYesNoAsync(
                "Cancel", 
                "Are you sure you want to cancel? Any unsaved changes will be lost."))
            {
                // Re-running Init with the current id reloads the stored set, or a blank one for
                // an unsaved set, which discards all edits.
                await this.Init(this.QuestionSet.QuestionSetId);
                this.SaveAndCancelEnabled = false;
            }
        }

        public async Task UpdateStatus()
        {
            this.QuestionSet.IsActive = !this.QuestionSet.IsActive;

            // Only a saved set is updated at once; a new set keeps the flag until Save.
            if (!this.IsNewQuestionSet)
                await this.questionSetUiSerivce.UpdateStatus(this.QuestionSet.QuestionSetId, this.QuestionSet.IsActive);
        }

        public async Task Save()
        {
            // Validate raises OnValidationRequested, which runs the toggle label check, and
            // returns false if any messages exist.
            if (this.EditContext.Validate())
            {
                var saveResult = await this.questionSetUiSerivce.UpsertQuestionSet(this.QuestionSet);

                // If the upsert throws, no toast appears and the page is not reloaded.
                toastUiService.ShowSuccess("Question Set Admin", "Question Set saved.");

                // Reloading with the returned id turns a new set into an existing one and resets
                // the modified state.
                await this.Init(saveResult.QuestionSetId);

                // Init does not reset this flag, so it is cleared here.
                this.SaveAndCancelEnabled = false;
            }
        }

        private void SortQuestions(QuestionSetModel questionSet)
        {
            questionSet.Questions = questionSet.Questions.OrderBy(q => q.Order).ToList();
        }

        private async ValueTask ConfirmDiscardChanges(LocationChangingContext context)
        {
            // Navigation is interrupted only when there are unsaved changes.
            if(!this.saveAndCancelEnabled)
                return;

            // Answering yes keeps the user on the page; answering no lets the navigation go ahead.
            if (await this.modalUiService.ConfirmYesNoAsync(
                "Question Set", 
                "Unsaved changes will be lost. Stay on this page to save changes?"))
            {
                context.PreventNavigation();
            }
        }

        private void HandleValidationRequested(object sender, ValidationRequestedEventArgs args)
        {
            // Clears every message before the labels are checked again.
            this.messageStore?.Clear();
            this.ValidateQuestions();
        }

        private void OnFieldChanged(object sender, FieldChangedEventArgs e)
        {
            // Only the field name is compared, so any field named TrueLabel or FalseLabel triggers
            // the check.
            if (e.FieldIdentifier.FieldName == nameof(ToggleQuestionModel.TrueLabel) ||
                e.FieldIdentifier.FieldName == nameof(ToggleQuestionModel.FalseLabel))
            {
                this.ValidateQuestions();
            }
        }

        private void ValidateQuestions()
        {
            foreach (var question in this.QuestionSet.Questions)
            {
                if (question is ToggleQuestionModel toggleQuestion)
                {
                    // Clearing this question's message first stops messages from piling up over
                    // repeated checks.
                    this.messageStore.Clear(() => toggleQuestion.FalseLabel);

                    // String equality here is case-sensitive, so "Yes" and "yes" pass, and two
                    // empty labels are not flagged.
                    if (toggleQuestion.TrueLabel == toggleQuestion.FalseLabel && !string.IsNullOrEmpty(toggleQuestion.FalseLabel))
                    {
                        this.messageStore?.Add(() => toggleQuestion.FalseLabel, "Option 2 must be different than option 1.");
                    }
                }
            }
        }
    }
}
