/*
 * Loads all company information records from the UI service for the help-desk contact table and
 * records whether any came back.
 */
using Comet.Model.CompanyInfo;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace Comet.Shared.HelpDeskContact
{
    public class HelpDeskContactTableViewModel : ViewModelBase
    {
        private readonly ICompanyInfoUiService companyInfoUiService;
        private IEnumerable<CompanyInfoModel> companyInfo;
        private bool companyInfoLoaded;
        public HelpDeskContactTableViewModel(ICompanyInfoUiService companyInfoUiService)
        {
            this.companyInfoUiService = companyInfoUiService;
        }
        public IEnumerable<CompanyInfoModel> CompanyInfo { get => companyInfo; set => SetValue(ref companyInfo, value, true); }
        public bool CompanyInfoLoaded { get => companyInfoLoaded; set => SetValue(ref companyInfoLoaded, value); }
        public async Task InitAsync()
        {
            CompanyInfo = await companyInfoUiService.GetAllAsync();
            // A null or empty result leaves CompanyInfoLoaded false, and only a sequence with at
            // least one record sets it true.
            CompanyInfoLoaded = CompanyInfo?.Any() == true;
        }
    }
}
