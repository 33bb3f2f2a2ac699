/*
 * Holds the flat list of data sets shown under each incident-type root node, with one blank create
 * row per root node, plus the ids of expanded sets. InitAsync loads the list, adds the create
 * rows, resets the expanded ids and subscribes to their stream. After that, UpdateDataSets and
 * RemoveDataSet keep the list grouped by root node, with each group's create row last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Common.Constants;
using Comet.Model.Models.DataSet;
using Comet.Shared.Abstractions;
using Comet.UiServices.Interface;

namespace Comet.Application.IncidentManagement.Admin.DataSets
{
    public class DataSetsViewModel : ViewModelBase, IDisposable
    {
        private readonly IDataSetUiService dataSetUiService;
        private readonly List<string> rootNodes;
        private readonly CompositeDisposable subscriptionSink = [];

        private List<DataSetModel> dataSets;
        private List<Guid> expandedDataSets;
        private bool isInitialized;

        public DataSetsViewModel(IDataSetUiService dataSetUiService)
        {
            this.dataSetUiService = dataSetUiService;
            // Root nodes are the Text values from IncidentTypeConstant.GetItemsAndAll, sorted
            // alphabetically. Their order fixes the group order in UpdateDataSets.
            rootNodes = IncidentTypeConstant.GetItemsAndAll().Select(x => x.Text).OrderBy(x => x).ToList();
        }

        public List<string> RootNodes => rootNodes;

        public List<DataSetModel> DataSets
        {
            get => dataSets;
            set => SetValue(ref dataSets, value, true);
        }

        public bool IsInitialized
        {
            get => isInitialized;
            set => SetValue(ref isInitialized, value);
        }

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        public async Task InitAsync()
        {
            DataSets = await dataSetUiService.GetDataSetsAsync();
            // A failed load leaves DataSets null, skips the create rows and keeps IsInitialized
            // false.
            if (DataSets != null)
            {
                AddCreateRows();
            }

            // The expanded ids are reset before subscribing, so the page starts with no set
            // expanded.
            dataSetUiService.SetExpandedDataSets([]);

            subscriptionSink.Add(dataSetUiService.ExpandedDataSets.Subscribe(OnNextExpandedDataSets));

            IsInitialized = DataSets != null;
        }

        public void UpdateDataSets(DataSetModel newDataSet)
        {
            if (DataSets != null)
            {
                if (newDataSet != null)
                {
                    // Upserts by DataSetId. A null newDataSet skips this step and only regroups.
                    if (DataSets.Any(x => x.DataSetId == newDataSet.DataSetId))
                    {
                        DataSets.Remove(DataSets.First(x => x.DataSetId == newDataSet.DataSetId));
                        DataSets.Add(newDataSet);
                    }
                    else
                    {
                        DataSets.Add(newDataSet);
                    }
                }

                // Rebuilds the list group by group in RootNodes order, sorting each group by Name
                // and moving its create row (the entry with an empty DataSetId) last. Example: a
                // group holding B, the create row and A sorts to create row, A, B and ends as A,
                // B, create row. Sets whose IncidentType matches no root node's value are not
                // copied into the new list.
                List<DataSetModel> regroupedList = [];
                foreach (var incidentType in RootNodes)
                {
                    var incidentTypeList = DataSets
                        .Where(x => x.IncidentType == IncidentTypeConstant.GetValueOrAll(incidentType))
                        .OrderBy(x => x.Name).ToList();
                    var createRow = incidentTypeList
                        .Where(x => x.DataSetId == Guid.Empty && x.IncidentType == IncidentTypeConstant.GetValueOrAll(incidentType))
                        .FirstOrDefault();
                    if (createRow != null)
                    {
                        incidentTypeList.Remove(createRow);
                        incidentTypeList.Add(createRow);
                    }
                    
                    regroupedList.AddRange(incidentTypeList);
                }

                DataSets = regroupedList;
            }
        }

        public void RemoveDataSet(Guid dataSetId)
        {
            if (DataSets != null && dataSetId != Guid.Empty)
            {
                // First throws if no set has this id.
                DataSets.Remove(DataSets.First(x => x.DataSetId == dataSetId));
                // The id is also dropped from the expanded ids, and the list is published again so
                // no row still treats it as expanded.
                if (expandedDataSets.Contains(dataSetId))
                {
                    expandedDataSets.Remove(dataSetId);
                    dataSetUiService.SetExpandedDataSets(expandedDataSets);
                }

                // Only the first entry with an empty DataSetId is moved to the end of the whole
                // list; the groups are not rebuilt here.
                var createRow = DataSets.Where(x => x.DataSetId == Guid.Empty)
                    .FirstOrDefault();
                if (createRow != null)
                {
                    DataSets.Remove(createRow);
                    DataSets.Add(createRow);
                }
            }
        }

        public bool IsDataSetExpanded(Guid dataSetId)
        {
            // Returns false until the stream has delivered a list.
            return expandedDataSets != null && expandedDataSets.Contains(dataSetId);
        }

        private void AddCreateRows()
        {
            foreach (var rootNode in rootNodes)
            {
                DataSets.Add(new DataSetModel
                    { IncidentType = IncidentTypeConstant.GetValueOrAll(rootNode), Name = string.Empty });
            }
        }

        private void OnNextExpandedDataSets(List<Guid> expandedDataSets)
        {
            this.expandedDataSets = expandedDataSets;
        }
    }
}
