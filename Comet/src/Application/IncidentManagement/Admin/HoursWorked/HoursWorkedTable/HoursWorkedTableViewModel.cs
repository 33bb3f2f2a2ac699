/*
 * Backs the hours-worked table for one location and month by keeping an editable list of entries
 * beside a deep-copied snapshot used to undo edits. Entries arrive from an observable on the
 * hours-worked UI service, and each emission replaces both the list and the snapshot. Callers run
 * InitAsync, which loads reportable affected parties, subscribes and stores the change callback.
 * They also set location and month through OnParametersSet before looking up, copying, deleting or
 * saving. Edits live in memory and are flagged through the callback until Save writes the current
 * month and reloads, or Cancel restores the snapshot.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Comet.Shared.Abstractions;
using Comet.RestServices.Interfaces;
using Comet.UiServices.Interface;
using System.Reactive.Disposables;
using Comet.Services.Interface;
using Comet.Model.Models.HoursWorked;
using Comet.Model.Location;
using Comet.Model.Models.AffectedParty;
using System.Collections.Generic;

namespace Comet.Application.IncidentManagement.Admin.HoursWorked.HoursWorkedTable
{
    public class HoursWorkedTableViewModel : ViewModelBase, IDisposable
    {
        private readonly IAffectedPartyRestService affectedPartyRestService;
        private readonly IHoursWorkedUiService hoursWorkedUiService;
        private readonly ICometModalUiService cometModalUiService;
        private readonly IToastUiService toastUiService;
        private readonly CompositeDisposable subscriptionSink = new();
        /// <summary>
        /// This is the value TotalHoursWorked returns when summing fails. OnHoursEntered and Save
        /// compare against this exact string to detect that case.
        /// </summary>
        private readonly string hoursExceededText = "⚠️ Too many hours worked";

        private bool isLoading;
        private List<AffectedPartyModel> affectedParties;
        /// <summary>
        /// Holds the snapshot taken on each emission. Cancel restores from it, and it is never
        /// edited directly.
        /// </summary>
        private List<HoursWorkedUpdateModel> initialHoursWorked;
        /// <summary>
        /// Mixes saved HoursWorkedModel entries, which carry a server id, with plain
        /// HoursWorkedUpdateModel entries not yet inserted. Dates are filtered wherever only the
        /// current month matters.
        /// </summary>
        private List<HoursWorkedUpdateModel> hoursWorked;
        private EventCallback<bool> onChanges;
        private DateOnly month;
        private LocationTreeModel location;
        private bool hasHoursWorked;

        public HoursWorkedTableViewModel(IAffectedPartyRestService affectedPartyRestService,
                                         IHoursWorkedUiService hoursWorkedUiService,
                                         ICometModalUiService cometModalUiService,
                                         IToastUiService toastUiService)
        {
            this.affectedPartyRestService = affectedPartyRestService;
            this.hoursWorkedUiService = hoursWorkedUiService;
            this.toastUiService = toastUiService;
            this.cometModalUiService = cometModalUiService;
        }


        public List<HoursWorkedUpdateModel> HoursWorked
        {
            get => hoursWorked;
            set => SetValue(ref hoursWorked, value, raisePropertyChanged: true);
        }

        public List<AffectedPartyModel> AffectedParties
        {
            get => affectedParties;
            set => SetValue(ref affectedParties, value, raisePropertyChanged: true);
        }

        public bool IsLoading
        {
            get => isLoading;
            set => SetValue(ref isLoading, value, raisePropertyChanged: false);
        }

        public bool HasHoursWorked 
        {
            get => hasHoursWorked;
            set => SetValue(ref hasHoursWorked, value, raisePropertyChanged: false);
        }

        public string TotalHoursWorked 
        {
            get 
            {              
                try
                {
                    // Summing int? skips empty hours but throws OverflowException when the total
                    // passes int.MaxValue, for example 2,000,000,000 plus 200,000,000. The catch
                    // turns that into the warning text. A month with no entries gives "0", and a
                    // null list gives null.
                    return HoursWorked?.Where(x => x.Date == month).Sum(x => x.Hours).ToString();
                }
                catch
                {
                    return hoursExceededText;
                }
            }
        }

        // Lifecycle Methods
        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        // Init Methods
        public async Task InitAsync(EventCallback<bool> onChanges)
        {
            IsLoading = true;

            AffectedParties = await affectedPartyRestService.GetFteReportableAffectedPartiesAsync();

            // Every emission runs OnNextHoursWorked, and the sink keeps the subscription until
            // Dispose ends it.
            subscriptionSink.Add(hoursWorkedUiService.HoursWorked
                .Subscribe(OnNextHoursWorked));

            this.onChanges = onChanges;

            IsLoading = false;
        }


        // Ui Events
        private void OnNextHoursWorked(List<HoursWorkedModel> list)
        {
            // ToList<HoursWorkedUpdateModel> builds a new list over the same objects, since each
            // HoursWorkedModel is a HoursWorkedUpdateModel. A null emission becomes an empty list,
            // so later Add and Contains calls still work.
            HoursWorked = list?.ToList<HoursWorkedUpdateModel>() ?? new List<HoursWorkedUpdateModel>();
            initialHoursWorked = CloneList(hoursWorked);
            // Uses the month held at emission time, which is whatever OnParametersSet last stored.
            HasHoursWorked = HoursWorked.Any(x => x.Date == month);
        }

        public Task OnHoursEntered(HoursWorkedUpdateModel model)
        {
            // Entries from GetHoursWorkedUpdateModel may be new objects outside the list, so only
            // those are added. Existing entries were already edited in place.
            if (!HoursWorked.Contains(model))
                HoursWorked.Add(model);

            // An overflowing total only raises a warning here. The entry stays and the change is
            // still reported, while Save refuses to write it.
            if (TotalHoursWorked == hoursExceededText)
                toastUiService.ShowWarning("Hours Worked", "Oops - that doesnt look right. Please double check and reduce the number of worked hours logged against each of your affected parties");

            // Passing true tells the parent that unsaved changes exist.
            return onChanges.InvokeAsync(true);
        }

        public int? GetPreviousMonthHours(Guid affectedPartyId)
        {
            // AddMonths(-1) gives the same day one month earlier, and only an entry with exactly
            // that date matches.
            return HoursWorked?.FirstOrDefault(x => x.AffectedPartyId == affectedPartyId && x.Date == month.AddMonths(-1))?.Hours;
        }

        public HoursWorkedUpdateModel GetHoursWorkedUpdateModel(Guid affectedPartyId)
        {
            // A fresh model is returned without joining the list until it is passed to
            // OnHoursEntered. Building it needs location and affectedParties set, and the party
            // name is null if that party is not in the list.
            return HoursWorked?.FirstOrDefault(x => x.AffectedPartyId == affectedPartyId && x.Date == month)
                   ?? new HoursWorkedUpdateModel
                   {
                       AffectedPartyId = affectedPartyId,
                       LocationId = location.LocationId,
                       LocationName = location.Name,
                       AffectedPartyName = affectedParties.FirstOrDefault(x => x.AffectedPartyId == affectedPartyId)?.Name,
                       Date = month
                   };
        }

        public async Task CopyPreviousMonthHours(Guid affectedPartyId)
        {
            var previousMonthHours = GetPreviousMonthHours(affectedPartyId);
            if (previousMonthHours != null)
            {
                var model = GetHoursWorkedUpdateModel(affectedPartyId);
                // Setting Hours on an existing entry changes the working list directly. The
                // snapshot is unaffected because it holds copies.
                model.Hours = previousMonthHours.Value;
                await OnHoursEntered(model);
            }
        }

        public async Task ShowDeleteWorkedHoursDialog()
        {
            var dialogResult = await cometModalUiService.ConfirmYesNoAsync("Delete Hours Worked", $"Are you sure you want to delete all hours worked for {location.Name} for {month:MMMM yyyy}?");
            if (dialogResult)
            {
                // Runs only after a yes answer, then reloads the same location and month.
                await hoursWorkedUiService.DeleteWorkedHours(location.LocationId, month);
                toastUiService.ShowSuccess("Deleted Hours Worked", $"All hours worked for {location.Name} for {month:MMMM yyyy} have been deleted.");
                await hoursWorkedUiService.LoadHoursWorked(location.LocationId, month);
            }
        }

        public async Task Save()
        {
            if (TotalHoursWorked == hoursExceededText)
            {
                toastUiService.ShowWarning("Hours Worked", "Oops - that doesnt look right. Please double check and reduce the number of worked hours logged against each of your affected parties");
                return;
            }

            // Only current-month entries with a value are written, so entries left empty are never
            // sent.
            var hoursWorked = this.HoursWorked.Where(x => x.Date == month && x.Hours.HasValue);
            foreach (var worked in hoursWorked)
            {
                // Entries carrying a HoursWorkedId are updated and all others are inserted, one
                // call after another.
                if (worked is HoursWorkedModel model)
                    await hoursWorkedUiService.UpdateHoursWorked(model.HoursWorkedId, worked);
                else
                    await hoursWorkedUiService.InsertHoursWorked(worked);
            }
            // After writing, the list is reloaded and the parent is told no changes are pending.
            await hoursWorkedUiService.LoadHoursWorked(location.LocationId, month);
            await onChanges.InvokeAsync(false);
            toastUiService.ShowSuccess("Hours Worked", "Hours Worked saved successfully");
        }

        public Task Cancel()
        {
            // Cloning again leaves the snapshot untouched, so Cancel can run repeatedly.
            HoursWorked = CloneList(initialHoursWorked);
            return onChanges.InvokeAsync(false);
        }


        // Other Methods
        public void OnParametersSet(LocationTreeModel location, DateOnly month)
        {
            // Only stores the values. HasHoursWorked is recomputed on the next emission, not here.
            this.location = location;
            this.month = month;
        }

        //Helpers
        private List<HoursWorkedUpdateModel> CloneList(List<HoursWorkedUpdateModel> list)
        {
            // Every copy is a new object of the same kind, keeping the server id and names.
            // Edits to the working list therefore never touch the snapshot.
            var clone = new List<HoursWorkedUpdateModel>();

            foreach (var item in list)
            {
                // Keeping the subtype and HoursWorkedId means Save still updates a restored entry
                // instead of inserting it.
                HoursWorkedUpdateModel copy = item is HoursWorkedModel model
                    ? new HoursWorkedModel { HoursWorkedId = model.HoursWorkedId }
                    : new HoursWorkedUpdateModel();
                copy.AffectedPartyId = item.AffectedPartyId;
                copy.Date = item.Date;
                copy.Hours = item.Hours;
                copy.LocationId = item.LocationId;
                copy.LocationName = item.LocationName;
                copy.AffectedPartyName = item.AffectedPartyName;
                clone.Add(copy);
            }

            return clone;
        }

    }
}
