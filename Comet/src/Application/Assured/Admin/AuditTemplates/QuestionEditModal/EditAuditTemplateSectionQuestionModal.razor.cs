/*
 * Code-behind for the question edit dialog: it hands the dialog reference and question id to an
 * injected view model and re-renders whenever that view model reports a property change.
 */
using Comet.DialogSystem;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Admin.AuditTemplates.QuestionEditModal
{
    public partial class EditAuditTemplateSectionQuestionModal
    {
        [Inject]
        private EditAuditTemplateSectionQuestionModalViewModel ViewModel { get; set; }
        [Parameter]
        public ModalDialogReference ModalDialogReference { get; set; }
        [Parameter]
        public Guid QuestionId { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // The handler is attached before InitAsync so that the changes InitAsync makes, such
            // as IsQuestionLoaded turning true, trigger a re-render.
            ViewModel.PropertyChanged += async (sender, e) => {
                await InvokeAsync(StateHasChanged);
            };
            await ViewModel.InitAsync(ModalDialogReference, QuestionId);
        }
    }
}
