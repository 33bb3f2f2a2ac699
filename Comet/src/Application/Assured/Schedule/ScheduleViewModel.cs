/*
 * Keeps the audit schedule shown as a Gantt chart. Init subscribes to the audit service's schedule
 * stream and then asks the service to load, and each list it pushes goes to OnNextAudits, which
 * stores the full list and calls OnDateChange. OnDateChange filters that list by StartValue and
 * EndValue into Audits and adds back each parent that has a visible child, while ShowAll widens
 * the window to cover every audit. The other methods open modals, navigate or start an audit, and
 * Dispose ends the subscription taken in Init.
 */
using System.Reactive.Disposables;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Common.Enums;
using Comet.Common.Permissions;
using Comet.Model.Audit;
using Comet.Model.Models.Audit;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Comet.Utility;

namespace Comet.Application.Assured.Schedule
{
    public class ScheduleViewModel : ViewModelBase, IDisposable
    {
        private readonly IAssuredModalUiService assuredModalUiService;
        private readonly IAuditUiService auditUiService;
        private readonly INavigationUiService navigationUiService;
        private readonly ClaimsUtility claimsUtility;

        private AuditModel audit;
        private List<AuditGanttModel> audits;
        private DateTime? endValue;
        private bool hasAudits;
        private bool isUpdating;
        private DateTime? startValue;
        /// <summary>
        /// Full list from the last push of the schedule stream; OnDateChange and ShowAll read it,
        /// so it stays null until the first push arrives.
        /// </summary>
        private List<AuditGanttModel> unFilteredAudits;
        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

        public ScheduleViewModel(IAuditUiService auditUiService, IAssuredModalUiService assuredModalUiService, INavigationUiService navigationUiService,
            ClaimsUtility claimsUtility)
        {
            this.auditUiService = auditUiService;
            this.assuredModalUiService = assuredModalUiService;
            this.navigationUiService = navigationUiService;
            this.claimsUtility = claimsUtility;
        }

        public AuditModel Audit
        {
            get => audit;
            set => SetValue(ref audit, value);
        }

        public List<AuditGanttModel> Audits
        {
            get => audits;
            set => SetValue(ref audits, value);
        }

        public DateTime? EndValue
        {
            get => endValue;
            set => SetValue(ref endValue, value, false);
        }

        public bool HasAudits
        {
            get => hasAudits;
            set => SetValue(ref hasAudits, value, false);
        }

        public bool IsUpdating
        {
            get => isUpdating;
            set => SetValue(ref isUpdating, value);
        }

        public DateTime? StartValue
        {
            get => startValue;
            set => SetValue(ref startValue, value, false);
        }

        /// <summary>
        /// Plain auto-property, so unlike the properties above it raises no change through SetValue
        /// when EnsureValidStartDate sets it.
        /// </summary>
        public DateTime? MaxStartDate { get; set; }

        /// <summary>
        /// Sets MaxStartDate from the end bound: DateTime.MaxValue when EndValue is null, otherwise
        /// EndValue itself, e.g. an end of 30 June caps the start at 30 June. The parameters shadow
        /// the properties of the same names.
        /// </summary>
        public void EnsureValidStartDate(DateTime? StartValue, DateTime? EndValue)
        {
            if (!EndValue.HasValue)
            {
                MaxStartDate = DateTime.MaxValue;
            }
            else if (EndValue.HasValue || StartValue > EndValue)
            {
                MaxStartDate = EndValue;
            }
            else
            {
                MaxStartDate = StartValue;
            }
        }

        /// <summary>
        /// For a standalone or child row the result is CheckAuditState of its own status. For a
        /// parent it is true only when every child in the filtered Audits list passes
        /// CheckAuditState, and also true when none of its children are visible, since All over an
        /// empty sequence returns true.
        /// </summary>
        public bool DisableEditingAudit(AuditGanttModel auditModel)
        {
            if (auditModel.IsParent == false)
            {
                return CheckAuditState(auditModel.Status);
            }
            else
            {
                return Audits.Where(a => a.ParentId.GetValueOrDefault() == auditModel.AuditId).ToList().All(c => CheckAuditState(c.Status));
            }
        }

        public async Task CreateAudit()
        {
            await assuredModalUiService.ShowAuditModal(Guid.Empty);
        }

        public void Dispose()
        {
            subscriptionSink?.Dispose();
        }

        public async Task EditAudit(Guid auditId)
        {
            await assuredModalUiService.ShowAuditModal(auditId);
        }

        public async Task ShowTORModal(Guid auditId)
        {
            await assuredModalUiService.ShowTORModal(auditId);
        }

        public void Init()
        {
            // Starts the window at today's UTC date with no end, so only audits displayed from
            // today onward show until the dates change.
            StartValue = DateTime.UtcNow.Date;
            EnsureValidStartDate(StartValue, EndValue);
            // Subscribing before requesting the load lets the loaded list reach OnNextAudits.
            subscriptionSink.Add(auditUiService.AuditsForSchedule.Subscribe(OnNextAudits));
            IsUpdating = true;
            auditUiService.LoadAuditsForSchedule();
        }

        public void NavigateToAudit(Guid auditId)
        {
            navigationUiService.NavigateToAudit(auditId, false, true);
        }

        public void OnDateChange()
        {
            IsUpdating = true;

            EnsureValidStartDate(StartValue, EndValue);

            var childrenAndStandaloneAudits = unFilteredAudits.Where(x => !x.IsParent);
            var childrenParentAudits = unFilteredAudits.Where(x => x.IsParent);

            // A null bound does not filter. Example: StartValue 1 March and EndValue 31 March keep
            // a child displayed 5 to 20 March but drop one ending 2 April, since both display
            // dates must fall inside the window.
            var visibleAudits = childrenAndStandaloneAudits.Where(x =>
                (StartValue == null || x.DisplayStartDate >= StartValue) &&
                (EndValue == null || x.DisplayEndDate <= EndValue)).ToList();

            // Parents are appended after all visible children, so the list has children before
            // parents.
            foreach (var parent in childrenParentAudits)
            {
                if (!visibleAudits.All(x => x.ParentId != parent.AuditId))
                {
                    // Copies dates from its first visible child, and changes the parent in the
                    // unfiltered list too.
                    var temp = visibleAudits.First(x => x.ParentId == parent.AuditId);
                    parent.StartDate = temp.StartDate;
                    parent.PlannedStartDate = temp.PlannedStartDate;

                    visibleAudits.Add(parent);
                }
            }




            Audits = visibleAudits;



            // Follows the filtered list, so it is false when the window hides every audit even if
            // unFilteredAudits has some.
            HasAudits = Audits.Any();
            IsUpdating = false;
        }

        public void SetUpdating(bool isUpdating)
        {
            IsUpdating = isUpdating;
        }

        public void ShowAll()
        {
            // Starts from the earliest DisplayStartDate (the actual start, else the planned one),
            // or today when there are no audits, and clears the end so nothing is cut off at the end.
            this.StartValue = unFilteredAudits.Any() ? unFilteredAudits.Min(e => e.DisplayStartDate)
                : DateTime.UtcNow.Date;
            this.EndValue = null;
            // With StartValue at the earliest display start and no end bound, every non-parent
            // audit passes the filter, and each parent with children then reappears.
            this.OnDateChange();
        }

        public async Task StartAudit(AuditGanttModel audit)
        {
            // can start if template is set
            if (audit.AuditTemplateId.HasValue == false)
            {
                return;
            }

            // The update is built from the model fetched by id; the Gantt row passed in is used
            // only for its template check and AuditId.
            var res = await this.auditUiService.GetByIdAsync(audit.AuditId);
            res.Status = AuditStatusEnum.Status.Active;
            res.StartDate = DateTime.Now;
            await this.auditUiService.UpdateAuditAsync(res);

            // Awaited before navigating; any list the service then pushes on AuditsForSchedule
            // reaches OnNextAudits through the subscription from Init.
            await this.auditUiService.LoadAuditsForSchedule();

            navigationUiService.NavigateToAudit(res.AuditId, false, true);
        }

        private void OnNextAudits(List<AuditGanttModel> audits)
        {
            // A null push becomes an empty list, so OnDateChange and ShowAll can enumerate it and
            // HasAudits becomes false.
            unFilteredAudits = audits ?? new List<AuditGanttModel>();
            OnDateChange();
        }

        /// <summary>
        /// True when the user lacks the Assured Create permission and the status is anything but
        /// Completed; a user holding that permission always gets false.
        /// </summary>
        private bool CheckAuditState(AuditStatusEnum.Status status)
        {
            return !claimsUtility.HasPermissions(AssuredPermissions.Create) && !status.Equals(AuditStatusEnum.Status.Completed);
        }
    }
}
