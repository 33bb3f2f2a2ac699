/*
 * Declares calls for hours worked, keyed by a location id and a month given as a DateOnly. Reads
 * return either the entries themselves or totals for a chart, and one month-wide query lists the
 * ids of locations whose hours are complete. Deletion covers a whole location and month, and audit
 * entries come back one page at a time.
 */
using Comet.Model.AuditLog;
using Comet.Model.Models.HoursWorked;
using Comet.Model.Models.Paging;

namespace Comet.RestServices.Interfaces
{
    public interface IHoursWorkedRestService
    {
        Task<List<HoursWorkedModel>> GetHoursWorkedByLocationAndMonth(Guid locationId, DateOnly month);
        Task<HoursWorkedModel> InsertHoursWorked(HoursWorkedUpdateModel model);
        Task<HoursWorkedModel> UpdateHoursWorked(Guid id, HoursWorkedUpdateModel model);
        Task<List<HoursWorkedChartDataModel>> GetTotalHoursWorkedByLocationAndMonth(Guid locationId, DateOnly month);
        Task<List<Guid>> GetLocationsWithCompleteHoursWorked(DateOnly month);
        Task<PagedModel<AuditLogModel>> GetAllWorkedHoursAuditLogs(PagedRequestModel request);
        Task DeleteWorkedHours(Guid locationId, DateOnly month);
    }
}
