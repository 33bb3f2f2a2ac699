/*
 * Holds the toggle question being edited and the parent's change callback, which Init supplies;
 * Changed forwards to that callback.
 */
using Comet.Common.Helpers;
using Comet.Model.Models.QuestionSet;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.UiServices.Interface;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.IncidentManagement.Admin.QuestionSet
{
    public class ToggleDetailEditorViewModel : ViewModelBase
    {
        private ToggleQuestionModel question;
        private EventCallback onChange;

        public ToggleQuestionModel Question
        {
            get => question;
            set => SetValue(ref question, value, true);
        }

        public void Init(ToggleQuestionModel question, EventCallback onChange)
        {
            this.Question = question;
            this.onChange = onChange;
        }

        public async Task Changed()
        {
            // Before Init runs the callback is default, and invoking it completes without doing
            // anything.
            await onChange.InvokeAsync();
        }
    }
}
