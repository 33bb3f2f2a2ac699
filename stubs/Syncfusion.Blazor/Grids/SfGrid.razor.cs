// Stands in for the Syncfusion Blazor SfGrid<TValue> component: a table of DataSource rows (or SfDataManager reads) through its columns, with paging, sorting, filtering, search, selection and commands.
using System.Globalization;
using System.IO.Compression;
using System.Security;
using System.Text;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Navigations;

namespace Syncfusion.Blazor.Grids
{
    [CascadingTypeParameter(nameof(TValue))]
    public partial class SfGrid<TValue> : SfGridBase, IDataManagerHost
    {
        private static readonly int[] DefaultPageSizes = { 5, 10, 12, 20, 50, 100 };

        private readonly List<(string Field, SortDirection Direction)> sorts = new();
        private readonly Dictionary<string, WhereFilter> columnFilters = new();
        private readonly HashSet<object> expandedRows = new();
        private bool initialSortsTaken;
        private bool rendered;
        private SfDataManager dataManager;
        private List<TValue> remoteRows = new();
        private int remoteCount;
        private int currentPage = 1;
        private int? chosenPageSize;
        private string searchKey;
        private string searchText;
        private object selectedRow;
        private object editingRow;
        private object draggedRow;
        private bool columnChooserOpen;
        private GridFilterPopup filterPopup;

        [Inject]
        private IServiceProvider Services { get; set; }

        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Parameter]
        public string ID { get; set; }

        [Parameter]
        public IEnumerable<TValue> DataSource { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public bool AllowPaging { get; set; }

        [Parameter]
        public bool AllowSorting { get; set; }

        [Parameter]
        public bool AllowFiltering { get; set; }

        [Parameter]
        public bool AllowSelection { get; set; } = true;

        [Parameter]
        public bool AllowTextWrap { get; set; }

        [Parameter]
        public bool AllowRowDragAndDrop { get; set; }

        /// <summary>Accepted; export is always possible through ExportToExcelAsync.</summary>
        [Parameter]
        public bool AllowExcelExport { get; set; }

        /// <summary>Accepted; the stand-in does not group rows.</summary>
        [Parameter]
        public bool AllowGrouping { get; set; }

        /// <summary>Accepted; the stand-in keeps columns in their order.</summary>
        [Parameter]
        public bool AllowReordering { get; set; }

        /// <summary>Accepted; the stand-in leaves column widths to the browser.</summary>
        [Parameter]
        public bool AllowResizing { get; set; }

        /// <summary>Accepted; OpenColumnChooserAsync works either way.</summary>
        [Parameter]
        public bool ShowColumnChooser { get; set; }

        /// <summary>Accepted; the stand-in keeps no state between visits.</summary>
        [Parameter]
        public bool EnablePersistence { get; set; }

        /// <summary>Accepted; texts come from ISyncfusionStringLocalizer when one is registered.</summary>
        [Parameter]
        public string Locale { get; set; }

        [Parameter]
        public ClipMode ClipMode { get; set; }

        [Parameter]
        public string Width { get; set; } = "auto";

        [Parameter]
        public string Height { get; set; } = "auto";

        /// <summary>Toolbar items; "Search" shows a search box.</summary>
        [Parameter]
        public List<string> Toolbar { get; set; }

        internal GridEvents<TValue> Events { get; set; }

        private bool IsRemote => this.dataManager?.CustomAdaptor != null;

        private int PageSize => this.chosenPageSize ?? this.PageSettings?.PageSize ?? 12;

        private IEnumerable<GridColumn> VisibleColumns => this.Columns.Where(c => c.Visible);

        #region Methods called by pages

        /// <summary>Reads the data again (SfDataManager) or shows the current DataSource again.</summary>
        public Task Refresh() => this.ReloadAsync();

        /// <summary>Shows only rows whose searched fields contain the text; null or "" clears the search.</summary>
        public Task SearchAsync(string searchString)
        {
            this.searchKey = string.IsNullOrEmpty(searchString) ? null : searchString;
            this.searchText = this.searchKey;
            this.currentPage = 1;
            return this.ReloadAsync();
        }

        /// <summary>Filters a column by an operator such as "equal" or "contains", replacing its earlier filter.</summary>
        public Task FilterByColumnAsync(string fieldName, string filterOperator, object filterValue)
        {
            this.columnFilters[fieldName] = new WhereFilter
            {
                Field = fieldName,
                Operator = filterOperator,
                value = filterValue,
                IgnoreCase = true,
            };
            this.currentPage = 1;
            return this.ReloadAsync();
        }

        /// <summary>Removes every column filter (the search stays).</summary>
        public Task ClearFilteringAsync()
        {
            this.columnFilters.Clear();
            this.currentPage = 1;
            return this.ReloadAsync();
        }

        public Task ClearSortingAsync()
        {
            this.sorts.Clear();
            return this.ReloadAsync();
        }

        /// <summary>Shows a list of the columns whose ticks show or hide them.</summary>
        public Task OpenColumnChooserAsync()
        {
            this.columnChooserOpen = true;
            this.StateHasChanged();
            return Task.CompletedTask;
        }

        /// <summary>Saves the filtered and sorted rows (every page) as an .xlsx file in the browser.</summary>
        public async Task ExportToExcelAsync(ExcelExportProperties excelExportProperties)
        {
            var properties = excelExportProperties ?? new ExcelExportProperties();
            var columns = (properties.Columns ?? this.Columns)
                .Where(c => c.Visible || properties.IncludeHiddenColumn)
                .Where(c => c.Template == null || properties.IncludeTemplateColumn)
                .Where(c => c.Commands.Count == 0 || properties.IncludeCommandColumn)
                .ToList();
            var rows = await this.ReadAllRowsAsync();
            var file = WriteWorkbook(columns, rows);
            var module = await this.JSRuntime.InvokeAsync<IJSObjectReference>("import", "./_content/Syncfusion.Blazor/sf-grid.js");
            await module.InvokeVoidAsync(
                "saveFile",
                string.IsNullOrEmpty(properties.FileName) ? "Export.xlsx" : properties.FileName,
                Convert.ToBase64String(file),
                "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
        }

        /// <summary>Same as <see cref="ExportToExcelAsync"/>.</summary>
        public Task ExcelExport(ExcelExportProperties excelExportProperties) => this.ExportToExcelAsync(excelExportProperties);

        #endregion

        #region Registration

        void IDataManagerHost.SetDataManager(SfDataManager manager)
        {
            this.dataManager = manager;
            // A remote source is read once the grid is rendered, as the real grid does.
            if (this.IsRemote && this.rendered)
            {
                _ = this.InvokeAsync(this.ReloadAsync);
            }
        }

        internal override void AddInitialSort(string field, SortDirection direction)
        {
            if (this.initialSortsTaken || this.sorts.Any(s => s.Field == field))
            {
                return;
            }

            this.sorts.Add((field, direction));
            if (this.IsRemote)
            {
                if (this.rendered)
                {
                    _ = this.InvokeAsync(this.ReloadAsync);
                }
            }
            else
            {
                this.SettingsChanged();
            }
        }

        protected override void OnAfterRender(bool firstRender)
        {
            // Sort tags count only while the grid is first built.
            this.initialSortsTaken = !firstRender;
            if (firstRender)
            {
                this.rendered = true;
                if (this.IsRemote)
                {
                    _ = this.InvokeAsync(this.ReloadAsync);
                }
            }
        }

        #endregion

        #region Data

        private string Text(string key, string fallback)
        {
            var localizer = this.Services.GetService<ISyncfusionStringLocalizer>();
            var text = localizer?.GetText(key);
            return string.IsNullOrEmpty(text) ? fallback : text;
        }

        private IEnumerable<string> SearchFields =>
            this.SearchSettings?.Fields ?? this.Columns.Where(c => !string.IsNullOrEmpty(c.Field)).Select(c => c.Field).ToArray();

        /// <summary>The rows of the current page and the number of rows over all pages.</summary>
        private (List<TValue> Rows, int Count) CurrentPage()
        {
            if (this.IsRemote)
            {
                return (this.remoteRows, this.remoteCount);
            }

            var rows = this.ProcessLocal().ToList();
            var count = rows.Count;
            if (this.AllowPaging)
            {
                var pages = Math.Max(1, (int)Math.Ceiling(count / (double)this.PageSize));
                this.currentPage = Math.Min(this.currentPage, pages);
                rows = rows.Skip((this.currentPage - 1) * this.PageSize).Take(this.PageSize).ToList();
            }

            return (rows, count);
        }

        private IEnumerable<TValue> ProcessLocal()
        {
            IEnumerable<TValue> rows = this.DataSource ?? Enumerable.Empty<TValue>();
            rows = DataOperations.Filter(rows, this.columnFilters.Values);
            rows = DataOperations.Search(rows, this.SearchFields, this.searchKey, this.SearchSettings?.IgnoreCase ?? true);
            return DataOperations.Sort(rows, this.sorts.Select(s => (s.Field, s.Direction == SortDirection.Ascending)));
        }

        private DataManagerRequest BuildRequest(bool paged)
        {
            var request = new DataManagerRequest { RequiresCounts = true };
            if (paged && this.AllowPaging)
            {
                request.Skip = (this.currentPage - 1) * this.PageSize;
                request.Take = this.PageSize;
            }

            // The filters go as one "and" group, so that a single plain condition is never mistaken for a field lookup.
            if (this.columnFilters.Count > 0)
            {
                request.Where = new List<WhereFilter>
                {
                    new() { IsComplex = true, Condition = "and", predicates = this.columnFilters.Values.ToList() },
                };
            }

            if (this.sorts.Count > 0)
            {
                // The newest sort first.
                request.Sorted = this.sorts.AsEnumerable().Reverse()
                    .Select(s => new Sort { Name = s.Field, Direction = s.Direction == SortDirection.Ascending ? "ascending" : "descending" })
                    .ToList();
            }

            if (!string.IsNullOrEmpty(this.searchKey))
            {
                request.Search = new List<SearchFilter>
                {
                    new() { Fields = this.SearchFields.ToList(), Key = this.searchKey, Operator = "contains", IgnoreCase = true },
                };
            }

            return request;
        }

        private static (List<T> Rows, int Count) ReadResult<T>(object result)
        {
            switch (result)
            {
                case DataResult dataResult:
                    var rows = dataResult.Result?.Cast<T>().ToList() ?? new List<T>();
                    return (rows, dataResult.Count);
                case IEnumerable<T> list:
                    var all = list.ToList();
                    return (all, all.Count);
                default:
                    return (new List<T>(), 0);
            }
        }

        /// <summary>
        /// Sorting, paging, filtering and searching all end here without raising OnActionBegin or
        /// OnActionComplete, while the library raises those events around each of these actions.
        /// </summary>
        private async Task ReloadAsync()
        {
            if (this.IsRemote)
            {
                var result = await this.dataManager.ReadAsync(this.BuildRequest(true));
                (this.remoteRows, this.remoteCount) = ReadResult<TValue>(result);
            }

            this.StateHasChanged();
        }

        private async Task<List<TValue>> ReadAllRowsAsync()
        {
            if (!this.IsRemote)
            {
                return this.ProcessLocal().ToList();
            }

            var result = await this.dataManager.ReadAsync(this.BuildRequest(false));
            return ReadResult<TValue>(result).Rows;
        }

        /// <summary>The distinct values of a column for its check-box filter (other columns' filters applied).</summary>
        internal async Task<List<object>> DistinctValuesAsync(GridColumn column, string startsWith)
        {
            IEnumerable<TValue> rows;
            if (this.IsRemote)
            {
                var request = new DataManagerRequest { Select = new List<string> { column.Field } };
                var others = this.columnFilters.Where(f => f.Key != column.Field).Select(f => f.Value).ToList();
                if (!string.IsNullOrEmpty(startsWith))
                {
                    // A single plain condition asks the adaptor for the values of that field.
                    request.Where = new List<WhereFilter> { new() { Field = column.Field, Operator = "contains", value = startsWith, IgnoreCase = true } };
                }
                else if (others.Count > 0)
                {
                    request.Where = new List<WhereFilter> { new() { IsComplex = true, Condition = "and", predicates = others } };
                }

                rows = ReadResult<TValue>(await this.dataManager.ReadAsync(request)).Rows;
            }
            else
            {
                rows = DataOperations.Filter(this.DataSource ?? Enumerable.Empty<TValue>(), this.columnFilters.Where(f => f.Key != column.Field).Select(f => f.Value));
                rows = DataOperations.Search(rows, new[] { column.Field }, startsWith, true);
            }

            return rows.Select(r => DataOperations.GetValue(r, column.Field)).Distinct().OrderBy(v => v?.ToString()).ToList();
        }

        internal WhereFilter FilterOf(GridColumn column) =>
            column.Field != null && this.columnFilters.TryGetValue(column.Field, out var filter) ? filter : null;

        internal Task SetFilterAsync(GridColumn column, WhereFilter filter)
        {
            if (filter == null)
            {
                this.columnFilters.Remove(column.Field);
            }
            else
            {
                this.columnFilters[column.Field] = filter;
            }

            this.filterPopup = null;
            this.currentPage = 1;
            return this.ReloadAsync();
        }

        internal FilterType FilterTypeOf(GridColumn column) => column.FilterSettings?.Type ?? this.FilterSettings?.Type ?? FilterType.Menu;

        #endregion

        #region Cells

        internal static string FormatValue(object value, string format)
        {
            if (value == null)
            {
                return string.Empty;
            }

            if (!string.IsNullOrEmpty(format) && value is IFormattable formattable)
            {
                // "{0:...}" style formats are given whole, plain ones ("dd/MM/yyyy", "N2") as the format part.
                return format.Contains('{')
                    ? string.Format(CultureInfo.CurrentCulture, format, value)
                    : formattable.ToString(format, CultureInfo.CurrentCulture);
            }

            return value.ToString();
        }

        private string CellStyle(GridColumn column, bool header)
        {
            var style = new StringBuilder();
            style.Append("text-align:").Append(column.TextAlign.ToString().ToLowerInvariant()).Append(';');
            if (!string.IsNullOrEmpty(column.Width))
            {
                style.Append("width:").Append(column.Width.All(char.IsDigit) ? column.Width + "px" : column.Width).Append(';');
            }

            var wrap = this.AllowTextWrap && (this.TextWrapSettings == null || this.TextWrapSettings.WrapMode == WrapMode.Both || !header);
            if (wrap)
            {
                style.Append("white-space:normal;word-wrap:break-word;");
            }
            else if (this.ClipMode != ClipMode.Clip)
            {
                style.Append("white-space:nowrap;overflow:hidden;text-overflow:ellipsis;");
            }

            return style.ToString();
        }

        private static string Size(string value) =>
            !string.IsNullOrEmpty(value) && value.All(char.IsDigit) ? value + "px" : value;

        #endregion

        #region User actions

        private Task SortByAsync(GridColumn column)
        {
            if (!this.AllowSorting || !column.AllowSorting || string.IsNullOrEmpty(column.Field))
            {
                return Task.CompletedTask;
            }

            // A plain click sorts by this column alone; its own turn (ascending, descending, unsorted) goes on while it sorts alone.
            var current = this.sorts.Count == 1 ? this.SortOf(column) : null;
            // Every click drops all other sorts in this stub, while the library adds the column to
            // the existing sorts when Ctrl is held during the click.
            this.sorts.Clear();
            if (current == null)
            {
                this.sorts.Add((column.Field, SortDirection.Ascending));
            }
            else if (current == SortDirection.Ascending)
            {
                this.sorts.Add((column.Field, SortDirection.Descending));
            }

            return this.ReloadAsync();
        }

        private SortDirection? SortOf(GridColumn column)
        {
            var index = this.sorts.FindIndex(s => s.Field == column.Field);
            return index < 0 ? null : this.sorts[index].Direction;
        }

        private Task GoToPageAsync(int page)
        {
            this.currentPage = Math.Max(1, page);
            return this.ReloadAsync();
        }

        private Task ChangePageSizeAsync(ChangeEventArgs args)
        {
            this.chosenPageSize = int.TryParse(args.Value?.ToString(), out var size) ? size : null;
            this.currentPage = 1;
            return this.ReloadAsync();
        }

        /// <summary>
        /// Entries that are not positive numbers, such as "All", are dropped in this stub, while
        /// the library offers "All" to show every row on one page.
        /// </summary>
        private IEnumerable<int> PageSizeChoices =>
            this.PageSettings?.PageSizes switch
            {
                IEnumerable<int> sizes => sizes,
                System.Collections.IEnumerable items and not string => items.Cast<object>()
                    .Select(o => int.TryParse(o?.ToString(), out var size) ? size : 0).Where(size => size > 0),
                true => DefaultPageSizes,
                _ => Enumerable.Empty<int>(),
            };

        private Task OnSearchKeyDownAsync(KeyboardEventArgs args) =>
            args.Key == "Enter" ? this.SearchAsync(this.searchText) : Task.CompletedTask;

        private async Task SelectRowAsync(TValue row)
        {
            if (!this.AllowSelection)
            {
                return;
            }

            // Only RowSelected is raised here, and its arguments carry Data alone; the library
            // raises RowSelecting first and also fills RowIndex.
            this.selectedRow = row;
            if (this.Events != null)
            {
                await this.Events.RowSelected.InvokeAsync(new RowSelectEventArgs<TValue> { Data = row });
            }
        }

        private async Task ToggleDetailAsync(TValue row)
        {
            if (!this.expandedRows.Remove(row))
            {
                this.expandedRows.Add(row);
                if (this.Events != null)
                {
                    await this.Events.DetailsExpanded.InvokeAsync(new DetailsExpandedEventArgs<TValue> { Data = row });
                }
            }
        }

        private async Task CommandAsync(TValue row, GridCommandColumn command)
        {
            if (this.Events != null)
            {
                await this.Events.CommandClicked.InvokeAsync(new CommandClickEventArgs<TValue> { RowData = row, CommandColumn = command });
            }

            // Delete has no case here, so a Delete button only raises CommandClicked; the library
            // deletes the row when EditSettings allow deleting.
            switch (command.Type)
            {
                case CommandButtonType.Edit when this.EditSettings?.AllowEditing == true:
                    this.editingRow = row;
                    break;
                case CommandButtonType.Save:
                case CommandButtonType.Cancel:
                    this.editingRow = null;
                    break;
            }
        }

        private bool CommandShown(TValue row, GridCommandColumn command)
        {
            var editing = this.editingRow != null && Equals(this.editingRow, row);
            return command.Type is CommandButtonType.Save or CommandButtonType.Cancel ? editing : !editing;
        }

        private async Task DropAsync(int dropIndex)
        {
            if (this.draggedRow is not TValue dragged)
            {
                return;
            }

            // Only RowDropped is raised in this stub and the rows keep their order, while the
            // library moves the dropped row within the grid itself.
            this.draggedRow = null;
            if (this.Events != null)
            {
                await this.Events.RowDropped.InvokeAsync(new RowDroppedEventArgs<TValue> { Data = new List<TValue> { dragged }, DropIndex = dropIndex });
            }
        }

        private async Task OpenFilterAsync(GridColumn column)
        {
            this.filterPopup = this.filterPopup?.Column == column ? null : new GridFilterPopup(this, column);
            if (this.filterPopup?.UsesCheckBoxes == true)
            {
                await this.filterPopup.LoadValuesAsync();
            }
        }

        private void ToggleColumn(GridColumn column, ChangeEventArgs args)
        {
            // The column chooser shows or hides the column as the page's own code would.
#pragma warning disable BL0005
            column.Visible = args.Value is true;
#pragma warning restore BL0005
        }

        #endregion

        #region Excel file

        /// <summary>A one-sheet .xlsx workbook: a header row of HeaderText, then a row per data row with its formatted values.</summary>
        private static byte[] WriteWorkbook(List<GridColumn> columns, List<TValue> rows)
        {
            static string Cell(string text) =>
                $"<c t=\"inlineStr\"><is><t xml:space=\"preserve\">{SecurityElement.Escape(text ?? string.Empty)}</t></is></c>";

            var sheet = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>")
                .Append("<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
            sheet.Append("<row>").Append(string.Concat(columns.Select(c => Cell(c.HeaderText ?? c.Field)))).Append("</row>");
            foreach (var row in rows)
            {
                // Every cell is written as text in this stub, formatted through the column's
                // Format, while the library writes numbers and dates as typed cell values.
                sheet.Append("<row>")
                    .Append(string.Concat(columns.Select(c => Cell(FormatValue(DataOperations.GetValue(row, c.Field), c.Format)))))
                    .Append("</row>");
            }

            sheet.Append("</sheetData></worksheet>");

            var parts = new Dictionary<string, string>
            {
                ["[Content_Types].xml"] = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
                    + "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/>"
                    + "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>"
                    + "<Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>",
                ["_rels/.rels"] = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
                    + "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>",
                ["xl/workbook.xml"] = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" "
                    + "xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>",
                ["xl/_rels/workbook.xml.rels"] = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
                    + "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>",
                ["xl/worksheets/sheet1.xml"] = sheet.ToString(),
            };

            using var stream = new MemoryStream();
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                foreach (var part in parts)
                {
                    using var writer = new StreamWriter(zip.CreateEntry(part.Key).Open(), new UTF8Encoding(false));
                    writer.Write(part.Value);
                }
            }

            return stream.ToArray();
        }

        #endregion
    }
}
