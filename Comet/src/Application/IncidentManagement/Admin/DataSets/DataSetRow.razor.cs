/*
 * Keeps the editable state of one data set row: its model, a validation EditContext, edit and
 * expand flags, and the row where new values are typed. The parent calls Init once to hand over
 * its added and deleted callbacks and to subscribe to the service's stream of expanded ids. It
 * then calls SetState for each model it renders. SaveAsync creates or updates the set through the
 * data set service and swaps in the returned model, and OnNewValueSubmitted and OnValueDeleted
 * pass the outcome up through the callbacks. Throughout, the value whose Name is empty acts as the
 * create row and is kept at the end of DataSetValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Model.Models.DataSet;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.UiServices.Interface;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Comet.Application.IncidentManagement.Admin.DataSets
{
    public class DataSetRowViewModel : ViewModelBase, IDisposable
    {
        private readonly IDataSetUiService dataSetUiService;
        private readonly ICometModalUiService cometModalUiService;
        private readonly IToastUiService toastUiService;
        /// <summary>
        /// Holds the expanded-ids subscription made in Init so that Dispose can end it; each call
        /// to Init adds another subscription.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = [];

        private EventCallback<DataSetModel> onDataSetAdded;
        private EventCallback<Guid> onDataSetDeleted;

        private DataSetModel dataSet;
        private bool isInitialized;
        private bool isEditing;
        /// <summary>
        /// The name SetState records for a saved data set, which CancelEdit writes back; it is not
        /// set for new data sets.
        /// </summary>
        private string originalName;
        /// <summary>
        /// The latest list pushed by ExpandedDataSets. It stays null until the first push, and
        /// UpdateExpandedDataSets does nothing while it is null.
        /// </summary>
        private List<Guid> expandedDataSets;

        public DataSetRowViewModel(
            IDataSetUiService dataSetUiService, ICometModalUiService cometModalUiService,
            IToastUiService toastUiService)
        {
            this.dataSetUiService = dataSetUiService;
            this.cometModalUiService = cometModalUiService;
            this.toastUiService = toastUiService;

            // A placeholder until SetState runs, holding one empty-named value so the create-row
            // convention already holds.
            DataSet = new DataSetModel
            {
                IncidentType = string.Empty,
                Name = string.Empty,
                DataSetValues = [new DataSetValueModel { DataSetId = Guid.Empty, Name = string.Empty }]
            };
        }

        public DataSetModel DataSet
        {
            get => dataSet;
            set => SetValue(ref dataSet, value, true);
        }

        public EditContext EditContext { get; set; }

        public bool IsInitialized
        {
            get => isInitialized;
            set => SetValue(ref isInitialized, value);
        }

        public bool IsEditing
        {
            get => isEditing;
            set => SetValue(ref isEditing, value);
        }

        public bool IsExpanded { get; set; }

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        public void Init(EventCallback<DataSetModel> onDataSetAdded, EventCallback<Guid> onDataSetDeleted)
        {
            this.onDataSetAdded = onDataSetAdded;
            this.onDataSetDeleted = onDataSetDeleted;

            subscriptionSink.Add(dataSetUiService.ExpandedDataSets.Subscribe(OnNextExpandedDataSets));
        }

        public void SetState(DataSetModel dataSet, string incidentType, bool isExpanded)
        {
            // IsInitialized is lowered first and raised only at the end, so anything bound to it
            // sees the row as not ready while the model and EditContext are being swapped.
            IsInitialized = false;

            // An empty DataSetId marks a create row. It gets a fresh model tagged with the given
            // incident type, so typing into it leaves the passed model unchanged.
            if (dataSet.DataSetId == Guid.Empty)
            {
                DataSet = new DataSetModel
                {
                    Name = string.Empty,
                    IncidentType = incidentType,
                    DataSetValues = []
                };
            }
            else
            {
                DataSet = dataSet;
                originalName = dataSet.Name;
            }

            // Check for a row with an empty DataSetValue name and set DataSetId
            EnsureNewRowHasDataSetId();

            // The EditContext is rebuilt on every call because it is tied to the model instance it
            // was created with.
            EditContext = new EditContext(DataSet);
            IsExpanded = isExpanded;
            IsInitialized = DataSet != null;
        }

        public void EditRow()
        {
            isEditing = true;
        }

        public void CancelEdit()
        {
            // Only the Name is restored: a saved set gets back the name SetState recorded and a
            // new set is cleared. Values added in the meantime stay.
            isEditing = false;
            if (DataSet != null)
            {
                if (DataSet.DataSetId != Guid.Empty)
                {
                    DataSet.Name = originalName;
                }
                else
                {
                    DataSet.Name = string.Empty;
                }
            }
        }

        public async Task OnNewValueSubmitted()
        {
            // A null result covers both failed validation and a failed service call, and in either
            // case the parent is not called back.
            var saved = await SaveAsync();
            if (saved != null)
            {
                await onDataSetAdded.InvokeAsync(saved);
            }
        }

        public async Task<DataSetModel> SaveAsync()
        {
            // When validation fails nothing is sent and the caller receives null.
            if (EditContext.Validate())
            {
                IsInitialized = false;

                if (DataSet.DataSetId == Guid.Empty)
                {
                    // DataSet is replaced by whatever the service returns, so a null result leaves
                    // the row with no model and IsInitialized false below.
                    DataSet = await dataSetUiService.CreateDataSetAsync(DataSet);

                    if (DataSet != null)
                    {
                        toastUiService.ShowSuccess("Changes Saved", "Data Set created.");
                    }
                    else
                    {
                        toastUiService.ShowError("Error", "Please try again.");
                    }
                }
                else
                {
                    DataSet = await dataSetUiService.UpdateDataSetAsync(DataSet.DataSetId, DataSet);

                    if (DataSet != null)
                    {
                        toastUiService.ShowSuccess("Changes Saved", "Data Set updated.");
                    }
                    else
                    {
                        toastUiService.ShowError("Error", "Please try again.");
                    }
                }

                IsInitialized = DataSet != null;
                IsEditing = false;

                return DataSet;
            }

            return null;
        }

        public async Task OnValueDeleted()
        {
            // Guid.Empty doubles as the declined result, so the parent is called back only when a
            // non-empty id comes back.
            var deletedId = await ShowDeleteConfirmationModal();
            if (deletedId != Guid.Empty)
            {
                await onDataSetDeleted.InvokeAsync(deletedId);
            }
        }

        public async Task<Guid> ShowDeleteConfirmationModal()
        {
            var confirmed = await cometModalUiService.ConfirmYesNoAsync("Delete Data Set",
                $"Are you sure that you want to delete the {DataSet.Name} data set?");

            if (confirmed)
            {
                // The outcome of the delete call is not inspected; the id is returned once the
                // call completes.
                await dataSetUiService.DeleteDataSetAsync(DataSet.DataSetId);
                return DataSet.DataSetId;
            }

            return Guid.Empty;
        }

        public void UpdateDataSetValues(DataSetValueModel newDataSetValue)
        {
            if (DataSet != null && DataSet.DataSetValues != null && newDataSetValue != null)
            {
                // Matching is by DataSetValueId: a match is replaced by the new value, and
                // anything else is appended.
                if (DataSet.DataSetValues.Any(x => x.DataSetValueId == newDataSetValue.DataSetValueId))
                {
                    DataSet.DataSetValues.Remove(
                        DataSet.DataSetValues.First(x => x.DataSetValueId == newDataSetValue.DataSetValueId));
                    DataSet.DataSetValues.Add(newDataSetValue);
                }
                else
                {
                    DataSet.DataSetValues.Add(newDataSetValue);
                }

                // Force the ordering and move the create row to the end
                DataSet.DataSetValues = DataSet.DataSetValues.OrderBy(x => x.Name).ToList();
                var createRow =
                    DataSet.DataSetValues.Where(x => x.Name == string.Empty).FirstOrDefault();
                DataSet.DataSetValues.Remove(createRow);
                DataSet.DataSetValues.Add(createRow);
            }
        }

        public void RemoveDataSetValue(Guid dataSetValueId)
        {
            // The id must be in the list, because First throws InvalidOperationException when
            // nothing matches.
            if (DataSet != null && DataSet.DataSetValues != null && dataSetValueId != Guid.Empty)
            {
                DataSet.DataSetValues.Remove(
                    DataSet.DataSetValues.First(x => x.DataSetValueId == dataSetValueId));
            }
        }

        /// <summary>
        /// Gives the first empty-named value this set's DataSetId and moves it to the end, or
        /// appends a new empty value when there is none. Either way the form ends up with a create
        /// row carrying the owning id.
        /// </summary>
        private void EnsureNewRowHasDataSetId()
        {
            var createRow = DataSet.DataSetValues
                .Where(x => x.Name == string.Empty)
                .FirstOrDefault();
            if (createRow != null)
            {
                createRow.DataSetId = DataSet.DataSetId;
                DataSet.DataSetValues.Remove(DataSet.DataSetValues
                    .Where(x => x.Name == string.Empty)
                    .FirstOrDefault());
                DataSet.DataSetValues.Add(createRow);
            }
            else
            {
                DataSet.DataSetValues.Add(new DataSetValueModel
                    { DataSetId = DataSet.DataSetId, Name = string.Empty });
            }
        }

        /// <summary>
        /// Edits the cached list in place, with Contains checks so each id is held at most once,
        /// then hands the list back through SetExpandedDataSets.
        /// </summary>
        public void UpdateExpandedDataSets(bool isExpanded)
        {
            if (expandedDataSets != null)
            {
                if (isExpanded)
                {
                    if (!expandedDataSets.Contains(DataSet.DataSetId))
                    {
                        expandedDataSets.Add(DataSet.DataSetId);
                    }
                }
                else
                {
                    if (expandedDataSets.Contains(DataSet.DataSetId))
                    {
                        expandedDataSets.Remove(DataSet.DataSetId);
                    }
                }

                dataSetUiService.SetExpandedDataSets(expandedDataSets);
            }
        }

        private void OnNextExpandedDataSets(List<Guid> expandedDataSets)
        {
            this.expandedDataSets = expandedDataSets;
        }
    }
}
