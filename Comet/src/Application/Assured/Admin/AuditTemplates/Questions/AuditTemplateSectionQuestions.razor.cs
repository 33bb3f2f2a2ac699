/*
 * Component for the questions panel: it re-renders on its view model's property changes, starts
 * the view model's stream subscriptions when initialized, and disposes the view model, ending
 * those subscriptions, when the component is disposed.
 */
using Microsoft.AspNetCore.Components;
using System;

namespace Comet.Application.Assured.Admin.AuditTemplates.Questions
{
    public partial class AuditTemplateSectionQuestions : IDisposable
    {
        [Inject]
        private AuditTemplateSectionQuestionsViewModel ViewModel { get; set; }

        protected override void OnInitialized()
        {
            ViewModel.PropertyChanged += async (s,e) => {
                await InvokeAsync(StateHasChanged);
            };
            ViewModel.Init();
        }
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            ViewModel?.Dispose();
        }
    }
}
