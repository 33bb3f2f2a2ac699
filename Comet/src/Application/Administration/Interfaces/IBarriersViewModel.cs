/*
 * Describes a disposable view model for barrier administration. InitAsync prepares it,
 * OnNextAvailableBarriers accepts an incoming list into AvailableBarriers, and the delete, create
 * and edit dialog methods act on BarrierDisplayModel items. PropertyChanged and the
 * change-tracking members let a view check whether tracked properties are dirty and reset them.
 */
using Comet.Model.Models.Barrier;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Comet.Application.Administration.Interfaces
{
    public interface IBarriersViewModel : IDisposable
    {
        List<BarrierDisplayModel> AvailableBarriers { get; set; }

        Task InitAsync();

        void OnNextAvailableBarriers(List<BarrierDisplayModel> incomingAvailableBarriers);
        Task DeleteBarrier(BarrierDisplayModel model);
        Task ShowCreateDialog();
        Task ShowEditDialog(BarrierDisplayModel displayModel);

        event PropertyChangedEventHandler PropertyChanged;
        void DisableChangeTracking();
        void EnableChangeTracking(params string[] propertyNames);
        bool IsAnyTrackedPropertyDirty();
        bool IsDirty(string propertyName);
        void ResetChanges();
    }
}
