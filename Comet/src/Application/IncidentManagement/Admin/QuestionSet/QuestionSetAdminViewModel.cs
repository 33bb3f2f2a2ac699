/*
 * Backs the question set admin list: it holds the filter selections and search text as
 * change-notifying properties and pushes each change into a grid component. The grid arrives
 * through Init, which must run before any filter, search, delete or clear call, since those use
 * it. Create and edit requests become navigations to the editor page. Delete asks for
 * confirmation, deletes through the service and refreshes the grid. Paged and field-list queries
 * pass straight through to the question set service.
 */
using Comet.Model.Category;
using Comet.Model.Models.Paging;
using Comet.Model.Models.QuestionSet;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Components.Tables;
using Comet.UiServices.Interface;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.IncidentManagement.Admin.QuestionSet
{
    public class QuestionSetAdminViewModel : ViewModelBase
    {
        public const string GridId = "QuestionSetAdminGrid";

        private readonly IQuestionSetUiSerivce questionSetUiSerivce;
        private readonly ILookupUiService lookupUiService;
        private readonly ICometModalUiService cometModalUiService;
        private readonly NavigationManager navigationManager;
        private string searchValue;
        /// <summary>
        /// Stays null until Init runs.
        /// </summary>
        private IGridComponent table;
        private List<string> reportTypeFilterValues = new();
        private List<string> incidentTypeFilterValues = new();
        private List<string> categoryFilterValues = new();
        private List<CategoryModel> categories = new();

        public QuestionSetAdminViewModel(
            IQuestionSetUiSerivce questionSetUiSerivce,
            ILookupUiService lookupUiService,
            ICometModalUiService cometModalUiService,
            NavigationManager navigationManager)
        {
            this.questionSetUiSerivce = questionSetUiSerivce;
            this.lookupUiService = lookupUiService;
            this.cometModalUiService = cometModalUiService;
            this.navigationManager = navigationManager;
        }

        public List<CategoryModel> Categories
        {
            get => categories;
            set => SetValue(ref categories, value);
        }

        public List<string> ReportTypeFilterValues
        {
            get => reportTypeFilterValues;
            set => SetValue(ref reportTypeFilterValues, value);
        }

        public List<string> IncidentTypeFilterValues
        {
            get => incidentTypeFilterValues;
            set => SetValue(ref incidentTypeFilterValues, value);
        }

        public List<string> CategoryFilterValues
        {
            get => categoryFilterValues;
            set => SetValue(ref categoryFilterValues, value);
        }

        public string SearchValue
        {
            get => searchValue;
            set => SetValue(ref searchValue, value);
        }

        /// <summary>
        /// Categories are loaded before the grid reference is stored, so the grid is unavailable
        /// until the lookup finishes.
        /// </summary>
        public async Task Init(IGridComponent table)
        {
            Categories = await lookupUiService.LoadCategoriesAsync();
            this.table = table;
        }

        public void CreateNewQuestionSet()
        {
            // NavigationManager resolves this relative path against the app's base URI.
            navigationManager.NavigateTo("incidentmanagement/admin/questionset/create");
        }

        public void EditQuestionSet(Guid questionSetId)
        {
            navigationManager.NavigateTo($"incidentmanagement/admin/questionset/{questionSetId}");
        }

        public async Task UpdateStatus(QuestionSetRowModel questionSet, bool status)
        {
            // The row object is changed before the service call, so the grid shows the new status
            // at once; if the call throws, the row keeps the new value.
            questionSet.IsActive = status;
            await this.questionSetUiSerivce.UpdateStatus(questionSet.QuestionSetId, status);
        }

        public async Task DeleteQuestionSet(Guid questionSetId)
        {
            // Choosing cancel leaves the set and the grid untouched.
            if (await cometModalUiService.ConfirmOkCancel(
                "Delete Question Set",
                "Are you sure you want to delete this question set?"))
            {
                await questionSetUiSerivce.Delete(questionSetId);
                await table.RefreshTable();
            }
        }

        public async Task<List<QuestionSetRowModel>> GetQuestionSetFieldList(FieldRequestModel request)
        {
            return await questionSetUiSerivce.GetQuestionSetFieldList(request);
        }

        public async Task<PagedModel<QuestionSetRowModel>> GetPagedQuestionSets(PagedRequestModel request)
        {
            return await questionSetUiSerivce.GetPagedQuestionSets(request);
        }

        public async Task OnReportTypeChange(string[] filters)
        {
            // Null or empty input becomes a new empty list; for example ["A","B"] becomes a
            // two-item list that is passed as an IsIn filter.
            ReportTypeFilterValues = filters?.Length > 0 ? filters.ToList() : new();
            // The column name strings must match the grid's column field names for the filter to
            // apply.
            await table.ApplyColumnFilter("QuestionSetReportTypes", FilterOperator.IsIn, ReportTypeFilterValues);
        }

        public async Task OnIncidentTypeChange(string[] filters)
        {
            IncidentTypeFilterValues = filters?.Length > 0 ? filters.ToList() : new();
            await table.ApplyColumnFilter("QuestionSetIncidentTypes", FilterOperator.IsIn, IncidentTypeFilterValues);
        }

        public async Task OnCategoryChange(string[] filters)
        {
            CategoryFilterValues = filters?.Length > 0 ? filters.ToList() : new();
            await table.ApplyColumnFilter("Categories", FilterOperator.IsIn, CategoryFilterValues);
        }

        public async Task OnSearchChange(string value)
        {
            SearchValue = value;
            await table.ApplySearch(value);
        }

        /// <summary>
        /// The three lists are cleared in place, so their setters do not run and no property change
        /// is raised for them; only SearchValue goes through its setter before the grid drops all
        /// filters.
        /// </summary>
        public async Task OnClearFilters()
        {
            ReportTypeFilterValues.Clear();
            IncidentTypeFilterValues.Clear();
            CategoryFilterValues.Clear();
            SearchValue = null;
            await table.ClearFilters();
        }
    }
}
