/*
 * Code-behind for the question documents page, which re-renders on every view model
 * PropertyChanged and then loads the documents for the TemplateQuestionId parameter.
 */
using Comet.Application.Assured.QuestionModal.QuestionDocuments;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using System;
using System.Threading.Tasks;

namespace Comet.Application.Assured.QuestionModal.QuestionDocuments
{
    [Layout(typeof(MainLayout))]
    public partial class QuestionDocuments : ComponentBase
    {
        [Inject]
        private QuestionDocumentsViewModel ViewModel { get; set; }

        [Parameter]
        public Guid? TemplateQuestionId { get; set; }


        protected override async Task OnInitializedAsync()
        {
            // Attached before InitAsync so that the change raised when QuestionDocuments is
            // assigned during loading triggers a render.
            ViewModel.PropertyChanged += async (sender, e) =>
            {
                await InvokeAsync(StateHasChanged);
            };

            await ViewModel.InitAsync(TemplateQuestionId);
        }

    }
}
