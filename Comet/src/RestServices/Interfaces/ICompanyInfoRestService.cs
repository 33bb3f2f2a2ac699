/*
 * Declares company info calls. Besides the by-id operations, GetCompanyInfoAsync takes no id and
 * returns a single CompanyInfoModel.
 */
using Comet.Model.CompanyInfo;

namespace Comet.RestServices.Interfaces;

public interface ICompanyInfoRestService
{
    Task<IEnumerable<CompanyInfoModel>> GetAllAsync();
    Task<CompanyInfoUpdateModel> GetByIdAsync(Guid id);
    Task<CompanyInfoModel> PostAsync(CompanyInfoUpdateModel model);
    Task<CompanyInfoUpdateModel> PutAsync(Guid id, CompanyInfoUpdateModel model);
    Task<CompanyInfoModel> GetCompanyInfoAsync();
}
