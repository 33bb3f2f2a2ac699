/*
 * Wraps a change REST service so a UI can list, load, create, edit and delete changes, keeping the
 * last list in Changes and one editable change in Change. GetChange records the id and loads the
 * matching change. UpdateChange sends that same stored id and the current Change back, so it
 * expects GetChange to have run first.
 */
using Comet.Model.Change;
using Comet.RestServices.Interfaces;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.Application.ViewModels
{
    public class ChangesViewModel : ViewModelBase
    {
        private IChangeRestService changeService;
        public IEnumerable<ChangeModel> Changes { get; set; }
        public ChangeUpdateModel Change { get; set; }
        public Guid ChangeId { get; set; }

        public ChangesViewModel(IChangeRestService changeService)
        {
            this.changeService = changeService;

            // Change starts as an empty model so bindings have an object before any change is
            // loaded.
            this.Change = new ChangeUpdateModel();
        }

        public async Task GetChanges()
        {
            this.Changes = await this.changeService.GetAllAsync();
        }

        /// <summary>
        /// Posts the model passed in, not the Change property.
        /// </summary>
        public async Task PostChange(ChangeUpdateModel change)
        {
            await this.changeService.PostAsync(change);
        }

        public async Task GetChange(Guid id)
        {
            ChangeId = id;
            this.Change = await this.changeService.GetByIdAsync(this.ChangeId);
        }

        public async Task DeleteChange(Guid id)
        {
            await this.changeService.DeleteAsync(id);
        }

        public async Task UpdateChange()
        {
            await changeService.PutAsync(this.ChangeId, this.Change);
        }
    }
}
