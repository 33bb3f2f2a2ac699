/*
 * Holds the state and actions of one data set value row: the value shown, whether it is being
 * edited, an EditContext for validation, and the parent's added and deleted callbacks. Callers
 * store the callbacks once with Init, load a value with SetState, and then route clicks here.
 * OnNewValueCreated saves through SaveAsync and reports a successful save upward. OnValueDeleted
 * confirms, deletes and reports the removed id. A DataSetValueId of Guid.Empty marks an unsaved
 * value and selects create rather than update.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System.Threading.Tasks;
using Comet.Model.Models.DataSet;
using System;
using Comet.UiServices.Interface;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.IncidentManagement.Admin.DataSets
{
    public class DataSetValueRowViewModel : ViewModelBase
    {
        private readonly IDataSetUiService dataSetUiService;
        private readonly ICometModalUiService cometModalUiService;
        private readonly IToastUiService toastUiService;

        /// <summary>
        /// These are the parent's callbacks, stored by Init. They are invoked only after a
        /// successful save or after a confirmed delete.
        /// </summary>
        private EventCallback<DataSetValueModel> onDataSetValueAdded;
        private EventCallback<Guid> onDataSetValueDeleted;

        private DataSetValueModel dataSetValue;
        private bool isInitialized;
        private bool isEditing;

        /// <summary>
        /// The name captured by SetState for a saved value, so CancelEdit can undo changes typed
        /// into the shared model.
        /// </summary>
        private string originalName;

        public DataSetValueRowViewModel( IDataSetUiService dataSetUiService, ICometModalUiService cometModalUiService, IToastUiService toastUiService )
        {
            this.dataSetUiService = dataSetUiService;
            this.cometModalUiService = cometModalUiService;
            this.toastUiService = toastUiService;
        }

        public DataSetValueModel DataSetValue
        {
            get => this.dataSetValue;
            set => SetValue( ref this.dataSetValue, value );
        }

        public EditContext EditContext { get; set; }

        public bool IsInitialized
        {
            get => this.isInitialized;
            set => SetValue( ref this.isInitialized, value );
        }

        public bool IsEditing
        {
            get => this.isEditing;
            set => SetValue( ref this.isEditing, value );
        }

        public void Init( EventCallback<DataSetValueModel> onDataSetValueAdded, EventCallback<Guid> onDataSetValueDeleted )
        {
            this.onDataSetValueAdded = onDataSetValueAdded;
            this.onDataSetValueDeleted = onDataSetValueDeleted;
        }

        /// <summary>
        /// For example, a value with id Guid.Empty and dataSetId X is swapped for a fresh model
        /// with DataSetId X and an empty name, so the passed object is never edited. Any other
        /// value is used as is, and its name is remembered.
        /// </summary>
        public void SetState( DataSetValueModel dataSetValue, Guid dataSetId )
        {
            if( dataSetValue?.DataSetValueId == Guid.Empty )
            {
                DataSetValue = new DataSetValueModel()
                {
                    DataSetId = dataSetId,
                    Name = string.Empty
                };
            }
            else
            {
                DataSetValue = dataSetValue;
                originalName = dataSetValue.Name;
            }

            // A new EditContext is built on every call, so validation messages from an earlier
            // value do not carry over.
            EditContext = new EditContext( DataSetValue );

            IsInitialized = DataSetValue != null;
        }

        public void EditRow()
        {
            isEditing = true;
        }

        public void CancelEdit()
        {
            isEditing = false;

            // A saved value gets back the name it had when SetState ran. An unsaved one is cleared
            // to empty, which matches its starting state.
            if( DataSetValue?.DataSetValueId != Guid.Empty )
            {
                DataSetValue.Name = originalName;
            }
            else
            {
                DataSetValue.Name = string.Empty;
            }
        }

        /// <summary>
        /// Returns the saved model, or null when validation fails or the service returns null.
        /// Editing ends after any valid attempt, even a failed one; a failed attempt keeps the
        /// current DataSetValue.
        /// </summary>
        public async Task<DataSetValueModel> SaveAsync()
        {
            if( EditContext.Validate() )
            {
                DataSetValueModel savedValue;

                // An id of Guid.Empty means the value has never been stored, so it is created;
                // otherwise it is updated by its id.
                if( DataSetValue.DataSetValueId == Guid.Empty )
                {
                    savedValue = await dataSetUiService.CreateDataSetValueAsync( DataSetValue );

                    if( savedValue != null )
                    {
                        toastUiService.ShowSuccess( "Changes Saved", "Data field created." );
                    }
                    else
                    {
                        toastUiService.ShowError( "Error", "Please try again." );
                    }
                }
                else
                {
                    savedValue = await dataSetUiService.UpdateDataSetValueAsync( DataSetValue.DataSetValueId, DataSetValue );

                    if( savedValue != null )
                    {
                        toastUiService.ShowSuccess( "Changes Saved", "Data field updated." );
                    }
                    else
                    {
                        toastUiService.ShowError( "Error", "Please try again." );
                    }
                }

                // DataSetValue is replaced only on success, so a failed save keeps what the user
                // typed.
                if( savedValue != null )
                {
                    DataSetValue = savedValue;
                }

                IsEditing = false;

                return savedValue;
            }

            return null;
        }

        /// <summary>
        /// Returns the deleted id after a confirmed delete, or Guid.Empty (default) when the user
        /// declines. OnValueDeleted treats Guid.Empty as nothing deleted.
        /// </summary>
        public async Task<Guid> ShowDeleteConfirmationModal()
        {
            if( await cometModalUiService.ConfirmYesNoAsync( $"Delete Data Set Value", $"Are you sure that you want to delete the {DataSetValue.Name} data set value?" ) )
            {
                await dataSetUiService.DeleteDataSetValueAsync( DataSetValue.DataSetValueId );

                toastUiService.ShowSuccess( "Changes Saved", "Data field deleted." );

                return DataSetValue.DataSetValueId;
            }

            return default;
        }

        /// <summary>
        /// Handles both new and existing values, because SaveAsync chooses between create and
        /// update. The parent hears only about a non-null saved model.
        /// </summary>
        public async Task OnNewValueCreated()
        {
            var savedValue = await SaveAsync();

            if( savedValue != null )
            {
                await onDataSetValueAdded.InvokeAsync( savedValue );
            }
        }

        public async Task OnValueDeleted()
        {
            var deletedValueId = await ShowDeleteConfirmationModal();

            if( deletedValueId != Guid.Empty )
            {
                await onDataSetValueDeleted.InvokeAsync( deletedValueId );
            }
        }
    }
}
