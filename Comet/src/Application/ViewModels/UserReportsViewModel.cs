using Comet.Model.Report;
using Comet.Model.UserLog;
using Comet.RestServices.Interfaces;
using Comet.Shared.Abstractions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Comet.Application.ViewModels
{
    /// <summary>
    /// Backs the user reports page: the login history and the daily login chart for the chosen
    /// date range.
    /// </summary>
    public class UserReportsViewModel : ViewModelBase
    {
        private readonly IUserLogRestService userLogRestService;
        private List<UserLogModel> userLogs;
        private List<LoginChartModel> chartModels;

        public UserReportsViewModel(IUserLogRestService userLogRestService)
        {
            this.userLogRestService = userLogRestService;
        }

        /// <summary>
        /// The date pickers write straight into this range; a null bound leaves that side open.
        /// </summary>
        public DateFilterModel Date { get; } = new DateFilterModel();

        public List<UserLogModel> UserLogs
        {
            get => this.userLogs;
            set => SetValue(ref this.userLogs, value);
        }

        public List<LoginChartModel> ChartModels
        {
            get => this.chartModels;
            set => SetValue(ref this.chartModels, value);
        }

        public async Task InitialiseData()
        {
            await SetChartModel();
            // A failed read gives null from the rest service; an empty list still renders the page.
            UserLogs = (await this.userLogRestService.GetAllAsync())?.ToList() ?? new List<UserLogModel>();
        }

        public async Task SetChartModel()
        {
            ChartModels = (await this.userLogRestService.GetAllAsync(Date))?.ToList() ?? new List<LoginChartModel>();
        }
    }
}
