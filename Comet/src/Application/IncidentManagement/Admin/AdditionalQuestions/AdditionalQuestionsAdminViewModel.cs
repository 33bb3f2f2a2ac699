/*
 * View model for the additional questions admin page; Init has an empty body, so calling it has no
 * effect.
 */
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Options;

namespace Comet.Application.IncidentManagement.Admin.AdditionalQuestions
{
    public class AdditionalQuestionsAdminViewModel : ViewModelBase
    {
        public void Init()
        {
        }
    }
}
