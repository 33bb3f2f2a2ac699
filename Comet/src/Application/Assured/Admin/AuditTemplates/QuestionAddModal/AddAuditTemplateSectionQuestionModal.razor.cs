/*
 * Code-behind for the modal that adds a question to an audit template section. It receives the
 * dialog reference and section id as parameters and hands them to the injected view model, which
 * adds the question and closes the dialog.
 */
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using System;

namespace Comet.Application.Assured.Admin.AuditTemplates.QuestionAddModal
{
    [Layout(typeof(MainLayout))]
    public partial class AddAuditTemplateSectionQuestionModal
    {
        #region Properties

        [Parameter]
        public Comet.DialogSystem.ModalDialogReference ModalDialogReference { get; set; }

        [Parameter]
        public Guid SectionId { get; set; }

        [Inject]
        private AddAuditTemplateSectionQuestionModalViewModel ViewModel { get; set; }
        #endregion Properties

        #region Methods
        protected override void OnInitialized()
        {
            // This runs only at initialization, so later changes to either parameter are not
            // passed on to the view model.
            this.ViewModel.Init(this.ModalDialogReference, this.SectionId);
            base.OnInitialized();
        }
        #endregion Methods
    }
}
