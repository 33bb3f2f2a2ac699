using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.CompanyInfo;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Company Info Ui Service Interface
    /// </summary>
    public interface ICompanyInfoUiService: IUiService
    {
        /// <summary>
        /// Load Company Info
        /// </summary>
        /// <returns></returns>
        Task<CompanyInfoModel> LoadCompanyInfo();
        
        /// <summary>
        /// Get All Company Info
        /// </summary>
        /// <returns></returns>
        Task<IEnumerable<CompanyInfoModel>> GetAllAsync();

        /// <summary>
        /// Update Company Info
        /// </summary>
        /// <param name="id"></param>
        /// <param name="companyInfo"></param>
        /// <returns></returns>
        Task EditCompanyInfo(Guid id, CompanyInfoUpdateModel companyInfo);
        
        /// <summary>
        /// Get Company Info
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Task<CompanyInfoUpdateModel> GetCompanyInfo(Guid id);
    }
}
