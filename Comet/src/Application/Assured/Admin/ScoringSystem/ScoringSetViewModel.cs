/*
 * Starts the scoring set service: InitAsync awaits that service's own InitAsync, and the class has
 * no other state or behaviour.
 */
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.Assured.Admin.ScoringSystem
{
    public class ScoringSetViewModel : ViewModelBase
    {
        private readonly IScoringSetUiService scoringSetUiService;

        public ScoringSetViewModel(IScoringSetUiService scoringSetUiService)
        {
            this.scoringSetUiService = scoringSetUiService;
        }

        public async Task InitAsync()
        {
            await scoringSetUiService.InitAsync();
        }
    }
}
