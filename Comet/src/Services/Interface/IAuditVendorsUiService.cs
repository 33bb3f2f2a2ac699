using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.AuditVendor;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Interface For Audit Vendor Ui Service
    /// </summary>
    public interface IAuditVendorsUiService
    {

        /// <summary>
        /// Gets Audit Vendors
        /// </summary>
        IObservable<IEnumerable<AuditVendorModel>> AuditVendors { get; }
        
        /// <summary>
        /// Loads Audit Vendors
        /// </summary>
        Task LoadAuditVendorsAsync();
        
        /// <summary>
        /// Gets Audit Vendor
        /// </summary>
        /// <param name="auditVendorId"></param>
        /// <returns></returns>
        Task<AuditVendorUpdateModel> GetAuditVendorAsync(Guid auditVendorId);
        
        /// <summary>
        /// Creates Audit Vendor
        /// </summary>
        /// <param name="createModel"></param>
        /// <returns></returns>
        Task CreateAuditVendorAsync(AuditVendorUpdateModel createModel);
        
        /// <summary>
        /// Updates Audit Vendor
        /// </summary>
        /// <param name="auidtVendorId"></param>
        /// <param name="updateModel"></param>
        /// <returns></returns>
        Task UpdateAuditVendorAsync(Guid auidtVendorId, AuditVendorUpdateModel updateModel);
        
        /// <summary>
        /// Deletes Audit Vendor
        /// </summary>
        /// <param name="auditVendorId"></param>
        /// <returns></returns>
        Task DeleteAuditVendorAsync(Guid auditVendorId);
    }
}
