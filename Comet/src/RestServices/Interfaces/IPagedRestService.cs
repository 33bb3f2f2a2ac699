/*
 * Generic paging contract in which a request yields either one page of T or a flat list of T for a
 * field request.
 */
using Comet.Model.Models.Paging;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface IPagedRestService<T>
    {
        Task<PagedModel<T>> GetPagedResultAsync(PagedRequestModel request);
        Task<List<T>> GetFieldListAsync(FieldRequestModel request);
    }
}
