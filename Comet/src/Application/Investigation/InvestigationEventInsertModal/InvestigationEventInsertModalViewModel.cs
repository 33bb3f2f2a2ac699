/*
 * Backs a modal form that creates a new investigation event next to an existing one. Init must run
 * before anything else: it stores the target event id, the side flag and the dialog reference,
 * builds a fresh create model bound to a new EditContext, and resets the character counter.
 * OnDescriptionChanged recomputes the remaining characters from the typed text. Save either
 * inserts through the UI service and closes the dialog, or clears the description after a failed
 * validation.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Services.Interface;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Comet.DialogSystem;
using Comet.Model.InvestigationEvent;
using Comet.Shared.Abstractions;

namespace Comet.Application.Investigation.InvestigationEventInsertModal
{
    public class InvestigationEventInsertModalViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Single limit shared by the textbox's maxlength attribute and the remaining-characters
        /// counter, so the two cannot drift apart.
        /// </summary>
        private const int EventDescriptionLimit = 75;
        private readonly IInvestigationEventUiService investigationEventUiService;
        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();
        private int charsLeft;
        private bool insertLeft;
        private Guid investigationEventId;
        private ModalDialogReference modalDialogReference;

        public InvestigationEventInsertModalViewModel(IInvestigationEventUiService investigationEventUiService)
        {
            this.investigationEventUiService = investigationEventUiService;
        }

        /// <summary>
        /// Splatted onto the description input as HTML attributes; the browser enforces the limit
        /// as a string value.
        /// </summary>
        public Dictionary<string, object> DescriptionTextBoxAtt { get; } = new Dictionary<string, object>
        {
            { "maxlength", EventDescriptionLimit.ToString() }
        };

        public int CharsLeft
        {
            get => charsLeft;
            set => SetValue(ref charsLeft, value);
        }

        public EditContext InsertEditContext { get; private set; }
        public InvestigationEventCreateModel NewEventModel { get; private set; }

        public void Dispose()
        {
            subscriptionSink?.Dispose();
        }

        public void Init(Guid investigationId, Guid investigationEventId, bool insertLeft,
            ModalDialogReference modalInstance)
        {
            this.investigationEventId = investigationEventId;
            this.insertLeft = insertLeft;
            modalDialogReference = modalInstance;

            NewEventModel = new InvestigationEventCreateModel
            {
                InvestigationId = investigationId
            };

            InsertEditContext = new EditContext(NewEventModel);
            CharsLeft = EventDescriptionLimit;
        }

        public void OnDescriptionChanged(ChangeEventArgs args)
        {
            var description = args.Value as string ?? string.Empty;

            // Counts down from the limit, e.g. typing "abc" gives 75 - 3 = 72; a null value is
            // treated as empty, giving 75.
            CharsLeft = EventDescriptionLimit - description.Length;
        }

        public async Task Save()
        {
            // Depends on Init having created InsertEditContext; before Init it is null.
            if (InsertEditContext.Validate())
            {
                await investigationEventUiService.InsertAsync(investigationEventId, NewEventModel,
                    insertLeft);
                modalDialogReference.Close();
            }
            else
            {
                // After a failed validation the description is wiped and the counter goes back to
                // the full 75 to match the empty field.
                NewEventModel.Description = null;
                CharsLeft = EventDescriptionLimit;
            }
        }
    }
}
