/*
 * Backs an actions dashboard by subscribing to the action service's stream of current action rows.
 * Each emission replaces the row list, recounts the rows per status description and rebuilds one
 * pie chart per status. Status cards read their chart through GetActionStatusCardData and their
 * share through GetStatusCardPercentage, and both rely on the counts set in
 * OnNextCurrentActionEntities. Filtering and clearing go through the service and then re-read its
 * filtered rows. Selecting a row opens a read-only or an editable modal depending on its status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Application.ActionTracker.Services.Interfaces;
using Comet.Common.Constants;
using Comet.Common.Permissions;
using Comet.Model.Action;
using Comet.Model.Models;
using Comet.Model.Models.ActionStatusChart;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Utility;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Navigations;

namespace Comet.Application.ActionTracker
{
    public class ActionsDashboardViewModel : ViewModelBase
    {
        private readonly IActionEntityUiService actionEntityUiService;
        private readonly ICometModalUiService cometModalUiService;
        private readonly IJSRuntime jSRuntime;
        private bool isSystemAdmin;
        private List<ActionTableRowModel> actions;
        private Dictionary<string, int> actionStats;
        /// <summary>
        /// Holds one inner list per entry of ActionStatusConstant.ValuesAndDescriptions, in that
        /// dictionary's enumeration order. PopulateCharts writes to these lists by index, so the
        /// four lists seeded in the constructor must cover every status or the indexer throws.
        /// </summary>
        private List<List<ActionStatusChartModel>> chartData;
        private ActionUpdateModel addActionModel;
        /// <summary>
        /// Row count from the latest emission, or zero when that emission was null. It is the
        /// denominator for card percentages and the total for the "Remaining" slices.
        /// </summary>
        private int actionsCount;
        private string selectedStatus;

        /// <summary>
        /// Holds the subscription made in InitAsync.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

        public ActionsDashboardViewModel(IActionEntityUiService actionEntityUiService,
            ICometModalUiService cometModalUiService, IJSRuntime jSRuntime, ClaimsUtility claimsUtility)
        {
            this.cometModalUiService = cometModalUiService;
            this.actionEntityUiService = actionEntityUiService;
            this.jSRuntime = jSRuntime;
            IsSystemAdmin = claimsUtility.HasPermissions(PermissionConstants.AdminPermissions);

            this.ActionStats = new Dictionary<string, int>();
            AddActionModel = new ActionUpdateModel();
            AddActionDialogEditContext = new(AddActionModel);
            ChartData = new List<List<ActionStatusChartModel>>()
            {
                new(), new(), new(), new()
            };
        }

        public List<ActionTableRowModel> Actions
        {
            get => actions;
            set => SetValue(ref actions, value);
        }

        public Dictionary<string, int> ActionStats
        {
            get => actionStats;
            set => SetValue(ref actionStats, value);
        }

        public List<List<ActionStatusChartModel>> ChartData
        {
            get => chartData;
            set => SetValue(ref chartData, value);
        }

        public ActionUpdateModel AddActionModel
        {
            get => addActionModel;
            set => SetValue(ref addActionModel, value);
        }

        public bool IsSystemAdmin
        {
            get => isSystemAdmin;
            set => SetValue(ref isSystemAdmin, value, false);
        }

        public string SelectedStatus
        {
            get => selectedStatus;
            set => SetValue(ref selectedStatus, value, false);
        }

        public EditContext AddActionDialogEditContext { get; set; }

        /// <summary>
        /// Subscribes before the load is awaited, so rows the service publishes during the load
        /// reach OnNextCurrentActionEntities.
        /// </summary>
        public async Task InitAsync()
        {
            subscriptionSink.Add(actionEntityUiService.CurrentActionEntities.Subscribe(OnNextCurrentActionEntities));
            await actionEntityUiService.LoadActionEntities();
        }

        public async Task SelectAction(ActionTableRowModel action)
        {
            // A "CMP" row opens read-only and then has every filter cleared. Any other row opens
            // an editable modal, and afterwards the entities are reloaded. In that case only
            // SelectedStatus is reset; the service's status filter is left in place.
            if (action.Status == "CMP")
            {
                await cometModalUiService.ShowActionReadOnlyModal(action.ActionEntityId);
                await ClearFilters();
            }
            else
            {
                await cometModalUiService.ShowActionModal(action.ActionEntityId);
                await actionEntityUiService.LoadActionEntities();
                SelectedStatus = null;
            }
        }

        public async Task ReOpenActionEntity(ActionTableRowModel action)
        {
            await actionEntityUiService.ReOpenActionEntity(action.ActionEntityId);
        }

        public async Task ExportToExcelAsync(SfGridExcelExportService<ActionTableRowModel> exportService, List<GridColumn> columns)
        {
            // https://blazor.syncfusion.com/documentation/datagrid/excel-exporting#exporting-process-using-service
            List<GridColumn> newColumns = new List<GridColumn>(columns.Count);
            newColumns.AddRange(columns);
            // If no column matches, FirstOrDefault yields null and Remove simply returns false, so
            // an absent column is tolerated.
            newColumns.Remove(newColumns.Where(x => x.HeaderText == "Re-open")
                .FirstOrDefault());
            newColumns.Remove(newColumns.Where(x => x.Field == nameof(ActionTableRowModel.Status))
                .FirstOrDefault());

            // The file name carries the local date as a two-digit day, month and year.
            ExcelExportProperties properties = new ExcelExportProperties()
            {
                FileName =
                    $"COMETRootApp_Actions_Export_{System.DateTime.Now.ToString("ddMMyy")}.xlsx",
                IncludeTemplateColumn = true,
                IncludeHiddenColumn = true,
                Columns = newColumns
            };
            
            await exportService.ExportToExcelAsync(properties);
        }

        /// <summary>
        /// Casting to double before dividing avoids integer truncation: a statusCount of 3 with an
        /// actionsCount of 12 gives 25.0. A zero total returns 0 instead of dividing by zero.
        /// </summary>
        public double GetStatusCardPercentage(int statusCount)
        {
            if (actionsCount > 0)
                return (double) statusCount / actionsCount * 100;
            else
                return 0;
        }

        public List<ActionStatusChartModel> GetActionStatusCardData(string status)
        {
            // The status is matched against the dictionary's values, so callers must pass a
            // description. An unknown description gives an IndexOf of -1, and the indexer then
            // throws.
            var index = ActionStatusConstant.ValuesAndDescriptions.Values.ToList().IndexOf(status);
            return ChartData[index];
        }

        public async Task ShowBasicActionModal()
        {
            await cometModalUiService.ShowBasicActionModal();
        }

        public void FilterByActionStatus(string status)
        {
            // Does nothing until the first emission has set Actions.
            if (Actions != null)
            {
                SelectedStatus = status;
                actionEntityUiService.FilterActionsByStatus(status);
                Actions = actionEntityUiService.GetFilteredActions();
            }
        }

        public async Task ClearFilters()
        {
            SelectedStatus = null;
            actionEntityUiService.ClearActionFilters();
            await jSRuntime.InvokeVoidAsync("clearSearch", "ActionsTableGrid");
            Actions = actionEntityUiService.GetFilteredActions();
        }

        public string GetCardStyle(string status)
        {
            // A null status matches when no status is selected.
            if (status == SelectedStatus)
                return "card-shadow";
            else
                return "";
        }

        /// <summary>
        /// Keeps index in step with the enumeration order of ValuesAndDescriptions, and the lookups
        /// into ActionStats use the description. For example, with 10 actions of which 4 have a
        /// given description, that chart gets slices of 4 and 6 "Remaining". A status with no rows
        /// gets a single "Remaining" slice of 10.
        /// </summary>
        private void PopulateCharts()
        {
            int index = 0; 
            foreach (KeyValuePair<string, string> statusValue in ActionStatusConstant.ValuesAndDescriptions)
            {
                if (this.ActionStats.ContainsKey(statusValue.Value))
                {
                    ChartData[index] = new List<ActionStatusChartModel>
                    {
                        new ActionStatusChartModel
                        {
                            Name = statusValue.Value,
                            Count = this.ActionStats[statusValue.Value],
                            Colour = ActionStatusConstant.GetColor(statusValue.Key)
                        },
                        new ActionStatusChartModel
                        {
                            Name = "Remaining",
                            Count = actionsCount - this.ActionStats[statusValue.Value],
                            Colour = "#EBEBEB"
                        }
                    };
                }
                else
                {
                    ChartData[index] = new List<ActionStatusChartModel>
                    {
                        new ActionStatusChartModel
                        {
                            Name = "Remaining",
                            Count = actionsCount,
                            Colour = "#EBEBEB"
                        }
                    };
                }

                index++;
            }
        }

        private void OnNextCurrentActionEntities(List<ActionTableRowModel> incomingCurrentActions)
        {
            Actions = incomingCurrentActions;
            actionsCount = Actions != null ? Actions.Count : 0;
            // Rows with a null Status are left out of the per-status counts but still counted in
            // actionsCount, so the card percentages can add up to less than 100. The rows are
            // grouped by StatusDescription even though they are filtered on Status.
            ActionStats = Actions != null
                ? Actions.Where(x => x.Status != null).GroupBy(x => x.StatusDescription)
                    .ToDictionary(x => x.Key, x => x.Count())
                : new Dictionary<string, int>();
            PopulateCharts();
        }
    }
}
