/*
 * Code-behind for the question details page. It re-renders whenever the injected view model raises
 * PropertyChanged and starts the view model's subscription once. It passes TemplateId on every
 * parameter update and disposes the view model together with the component.
 */
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using System;

namespace Comet.Application.Assured.Admin.AuditTemplates.QuestionDetails
{
    [Layout(typeof(MainLayout))]
    public partial class AuditTemplateSectionQuestionDetails : IDisposable
    {
        #region Properties
        [Parameter] public Guid TemplateId { get; set; }

        [Inject] private IAuditTemplateSectionQuestionDetailsViewModel ViewModel { get; set; }
        #endregion Properties

        #region Methods

        protected override void OnInitialized()
        {
            this.ViewModel.PropertyChanged += async (s, e) =>
                {
                    // InvokeAsync moves StateHasChanged onto the renderer's dispatcher, because
                    // change notices may arrive from the service stream outside it.
                    await this.InvokeAsync(this.StateHasChanged);
                };
            this.ViewModel.Init();
        }

        protected override void OnParametersSet()
        {
            // This runs on every parameter set, so the view model always holds the current
            // template id.
            this.ViewModel.BindParameters(this.TemplateId);
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            this.ViewModel?.Dispose();
        }

        #endregion Methods
    }
}
