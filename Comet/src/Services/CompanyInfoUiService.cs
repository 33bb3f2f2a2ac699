/*
 * Wraps the company-info REST service for UI code. Single and list reads pass straight through,
 * and an edit sends the update and then fetches the company info again. No state is kept beyond
 * the injected REST service.
 */
using Comet.Model.CompanyInfo;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.Services
{
    public class CompanyInfoUiService : ICompanyInfoUiService, IUiService
    {
        private readonly ICompanyInfoRestService companyInfoRestService;

        public CompanyInfoUiService(ICompanyInfoRestService companyInfoRestService)
        {
            this.companyInfoRestService = companyInfoRestService;
        }

        public async Task<CompanyInfoModel> LoadCompanyInfo()
        {
            var response = await this.companyInfoRestService.GetCompanyInfoAsync();

            if (response != null) return response;
            return null;
        }

        /// <summary>
        /// The put is awaited first so the follow-up load reads the updated record. The reloaded
        /// value is not returned or stored.
        /// </summary>
        public async Task EditCompanyInfo(Guid id, CompanyInfoUpdateModel companyInfo)
        {
            await this.companyInfoRestService.PutAsync(id, companyInfo);
            await LoadCompanyInfo();
        }

        public async Task<CompanyInfoUpdateModel> GetCompanyInfo(Guid id)
        {
            return await this.companyInfoRestService.GetByIdAsync(id);
        }

        public async Task<IEnumerable<CompanyInfoModel>> GetAllAsync()
        {
            var response = await this.companyInfoRestService.GetAllAsync();

            if (response != null) return response;
            return null;
        }
    }
}
