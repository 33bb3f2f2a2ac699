/*
 * Holds the state behind the glossary term dialog: the term being edited, the title, and the
 * EditContext used to validate it. InitAsync must run before SaveAsync. It picks add or edit mode
 * from the id, loads the existing term in edit mode, copies its Term and Description into the
 * editable properties, and builds a new EditContext over it. SaveAsync copies the edits back,
 * validates, creates or updates through the UI service, and closes the dialog when the result is
 * non-null.
 */
using System.Threading.Tasks;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.DialogSystem;
using Comet.Model.Models.GlossaryTerm;
using Comet.Shared.Abstractions;
using System;
using Microsoft.AspNetCore.Components.Forms;

namespace Comet.Application.Administration.GlossaryTerms
{
    public class GlossaryTermModalViewModel : ViewModelBase
    {
        private readonly IGlossaryTermUiService glossaryTermUiService;

        private ModalDialogReference modalDialogReference;

        private Guid glossaryTermId;
        private string term;
        private string description;

        public GlossaryTermModalViewModel(IGlossaryTermUiService glossaryTermUiService)
        {
            this.glossaryTermUiService = glossaryTermUiService;
        }

        /// <summary>
        /// This wraps an empty object only until InitAsync replaces it with a context over
        /// GlossaryTerm.
        /// </summary>
        public EditContext EditContext { get; private set; } = new(new object());

        public GlossaryTermUpdateModel GlossaryTerm { get; private set; } = new();

        public string Title { get; private set; } = "Glossary Term";

        public string Term
        {
            get => this.term;

            set => this.SetValue(ref this.term, value);
        }

        public string Description
        {
            get => this.description;

            set => this.SetValue(ref this.description, value);
        }

        public async Task InitAsync(ModalDialogReference modalDialogReference, Guid glossaryTermId)
        {
            this.modalDialogReference = modalDialogReference;
            this.glossaryTermId = glossaryTermId;

            // Guid.Empty means a new term, and the list page passes it for Add.
            if (glossaryTermId == Guid.Empty)
            {
                Title = "Add Glossary Term";
                GlossaryTerm = new GlossaryTermUpdateModel();
            }
            else
            {
                Title = "Edit Glossary Term";
                var glossaryTerm = await glossaryTermUiService.GetByIdAsync(glossaryTermId);
                // If the service returns null, an empty model is used instead, so the dialog still
                // opens with blank fields.
                GlossaryTerm = glossaryTerm ?? new GlossaryTermModel();
            }

            Term = GlossaryTerm.Term;
            Description = GlossaryTerm.Description;
            EditContext = new EditContext(GlossaryTerm);
        }

        public async Task SaveAsync()
        {
            // Edits stay in Term and Description until this point, and they must be copied into
            // GlossaryTerm first because Validate checks the EditContext's model, not these
            // properties.
            GlossaryTerm.Term = Term;
            GlossaryTerm.Description = Description;

            if (EditContext.Validate())
            {
                GlossaryTermModel result = null;
                // The mode is taken from the id stored by InitAsync, so SaveAsync must not run
                // before InitAsync.
                if ((this.glossaryTermId) == Guid.Empty)
                {
                    result = await this.glossaryTermUiService.CreateNewAsync(GlossaryTerm);
                }
                else
                {
                    result = await this.glossaryTermUiService.UpdateAsync(this.glossaryTermId, GlossaryTerm);
                }

                // A null result leaves the dialog open with the entered values still in place.
                if (result != null)
                {
                    this.modalDialogReference.Close();
                }
            }
        }
    }
}
