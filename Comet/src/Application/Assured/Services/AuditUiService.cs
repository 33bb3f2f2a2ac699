/*
 * Loads audit lists from the REST service, works out a display status for each audit, and
 * publishes the lists through single-value ReplaySubjects for the dashboard, schedule, archived
 * and deleted views. It also publishes a text filter. Create, update, reset, archive and delete
 * call the REST service and then RefreshAudits, which reloads the dashboard list and then the
 * schedule list. Display status is judged against the injected clock.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Common.Enums;
using Comet.Common.Helpers;
using Comet.Model.Audit;
using Comet.Model.Models.Audit;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.Assured.Services;

public class AuditUiService : IAuditUiService, IUiService
{
    private readonly IAuditRestService auditRestService;
    private readonly ISystemClock clock;

    

    public AuditUiService(IAuditRestService auditRestService, ISystemClock clock)
    {
        this.auditRestService = auditRestService;
        this.clock = clock;
    }


    /// <summary>
    /// Each subject keeps only the latest list, so a view that subscribes after a load still
    /// receives it.
    /// </summary>
    private readonly ReplaySubject<List<AuditModel>> auditsForDashboardSubject = new(1);
    private readonly ReplaySubject<List<AuditGanttModel>> auditsForScheduleSubject = new(1);
    private readonly ReplaySubject<List<AuditModel>> archivedAuditsSubject = new(1);
    private readonly ReplaySubject<List<AuditModel>> deletedAuditsSubject = new(1);
    private readonly ReplaySubject<string> auditFilterSubject = new(1);

    public IObservable<List<AuditModel>> AuditsForDashboard => auditsForDashboardSubject.AsObservable();
    public IObservable<List<AuditModel>> ArchivedAudits => archivedAuditsSubject.AsObservable();
    public IObservable<List<AuditModel>> DeletedAudits => deletedAuditsSubject.AsObservable();
    public IObservable<List<AuditGanttModel>> AuditsForSchedule => auditsForScheduleSubject.AsObservable();
    public IObservable<string> AuditFilter => auditFilterSubject.AsObservable();



    public async Task ArchiveAuditAsync(Guid auditId)
    {
	    // Archiving moves an audit out of the active lists, so the active lists and the archived
	    // list are all reloaded.
	    await auditRestService.ArchiveAudit(auditId);
	    await RefreshAudits();
	    await LoadArchivedAudits();
    }
    public async Task LoadArchivedAudits()
    {
	    var audits = await auditRestService.GetArchivedInvestigations();
	    
	    this.UpdateDisplayStatus(audits);

	    archivedAuditsSubject.OnNext(audits);
    }

    public async Task LoadDeletedAudits()
    {
	    var audits = await auditRestService.GetDeletedAudits();
	    
	    this.UpdateDisplayStatus(audits);
	    
	    deletedAuditsSubject.OnNext(audits);
    }

    public async Task<bool> CanParentDeleteAsync(Guid auditId)
    {
        var canDelete = await auditRestService.CheckIfParentCanDelete(auditId);

        return canDelete;
    }

    /// <summary>
    ///     Create Audit
    /// </summary>
    /// <returns>AuditModel</returns>
    public async Task<AuditModel> CreateAuditAsync(AuditModel auditModel)
    {
        var audit = await auditRestService.PostAsync(auditModel);

        await RefreshAudits();

        return audit;
    }

    private async Task RefreshAudits()
    {
        await LoadAuditsForDashboardAsync();
        await LoadAuditsForSchedule();
    }

    public async Task<bool> DeleteAuditAsync(Guid auditId)
    {
        var success = await auditRestService.DeleteAsync(auditId);

        // Lists are refreshed only when the delete succeeds; a failed delete leaves the published
        // lists as they were.
        if (success)
        {
            await RefreshAudits();
        }

        return success;
    }
    
    public async Task ResetAuditAsync(Guid auditId)
    {
        await auditRestService.ResetAsync(auditId);

        await RefreshAudits();
    }

    public async Task<AuditModel> GetByIdAsync(Guid auditId)
    {
        var audit = await auditRestService.GetByIdAsync(auditId);
        return audit;
    }

    public async Task<bool> IsParentAsync(Guid auditId)
    {
        var isParent = await auditRestService.CheckIfParent(auditId);
        return isParent;
    }

    public async Task LoadAuditsForDashboardAsync()
    {
        var audits = await auditRestService.GetAllDashboardAsync();
        
        this.UpdateDisplayStatus(audits);

        auditsForDashboardSubject.OnNext(audits);
    }

    public async Task LoadAuditsForSchedule()
    {
        var audits = await auditRestService.GetAllGanttAsync();
        
        this.UpdateDisplayStatus(audits);
	    
        auditsForScheduleSubject.OnNext(audits);
    }

    /// <summary>
    ///     Update Audit
    /// </summary>
    /// <returns>AuditModel</returns>
    public async Task<AuditModel> UpdateAuditAsync(AuditModel auditModel)
    {
        var audit = await auditRestService.PutAsync(auditModel.AuditId, auditModel);
        await RefreshAudits();

        return audit;
    }
    
    public async Task<byte[]> GenerateTermsOfReferenceReport(Guid auditId)
    {
        var report = await auditRestService.GenerateTermsOfReferenceReport(auditId);
        
        return report;
    }
    
    public void SetAuditFilter(string filter)
    {
        auditFilterSubject.OnNext(filter);
    }

    /// <summary>
    /// Changes each audit in place. DisplayStatus starts as Status. Closed, Abandoned, Archived and
    /// Deleted keep it. For the rest, Overdue takes priority over UnMade. For example, an audit
    /// whose PlannedEndDate was yesterday at 17:00 has yesterday as its date, which is before
    /// today, so it shows Overdue even if it has started.
    /// </summary>
    private void UpdateDisplayStatus(IEnumerable<AuditModelBase> audits)
    {
	    // The time is read once, so every audit in the batch is judged against the same day.
	    var now = clock.Now;
	    var today = now.Date;
	    
	    foreach (var audit in audits)
	    {
		    audit.DisplayStatus = audit.Status;

		    if(audit.Status is AuditStatusEnum.Status.Closed or AuditStatusEnum.Status.Abandoned or AuditStatusEnum.Status.Archived or AuditStatusEnum.Status.Deleted)
			    continue;
		    
		    var hasStarted = audit.StartDate.HasValue;
		    var isOverDue = today > audit.PlannedEndDate.Date;
		    // PlannedStartDate is compared with its time of day, while PlannedEndDate is compared
		    // by date only. An unstarted audit planned for today at 09:00 is not UnMade, because
		    // today's midnight is earlier. One planned for yesterday at 09:00 is UnMade.
		    var isUnmade = !hasStarted && today > audit.PlannedStartDate;

		    if (isOverDue)
		    {
			    audit.DisplayStatus = AuditStatusEnum.Status.Overdue;
		    }
		    else if (isUnmade)
		    {
			    audit.DisplayStatus = AuditStatusEnum.Status.UnMade;
		    }
	    }
    }
}
