/*
 * Keeps the list of categories a multi-select offers and the ids currently selected. It loads
 * every category once and narrows them by deleted flag and incident type. InitAsync stores the
 * field expression and loads the full list. SetParametersAsync copies the component's parameters
 * into backing fields and re-filters only when the incident type differs from the last one seen.
 * Each filter pass drops selected ids that are no longer offered and reports the trimmed selection
 * through ControlValueChanged.
 */
using Comet.Model.Category;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Comet.Shared.Components.CategoryMultiSelect
{
    public class CategoryMultiSelectViewModel : ViewModelBase
    {
        private readonly ILookupUiService lookupUiService;

        private List<Guid> categoryIds;
        private List<CategoryModel> categories = new List<CategoryModel>();
        private bool enabled;
        private string incidentType;
        private EventCallback<List<Guid>> onValueChanged;
        /// <summary>
        /// Full unfiltered list from the lookup service; it is null until InitAsync finishes, and
        /// FilterCategories does nothing while it is null.
        /// </summary>
        private List<CategoryModel> allCategories;
        private Expression<Func<List<Guid>>> valueExpression;
        private EditContext inputEditContext;

        public CategoryMultiSelectViewModel(ILookupUiService lookupUiService)
        {
            this.lookupUiService = lookupUiService;
        }

        public List<Guid> CategoryIds
        {
            get => categoryIds;
            set => SetValue(ref categoryIds, value);
        }

        public List<CategoryModel> Categories
        {
            get => categories;
            set => SetValue(ref categories, value);
        }

        public bool Enabled
        {
            get => enabled;
            set => SetValue(ref enabled, value);
        }

        public async Task InitAsync(Expression<Func<List<Guid>>> valueExpression)
        {
            this.valueExpression = valueExpression;
            this.allCategories = await lookupUiService.LoadCategoriesAsync(true);
            await FilterCategories();
        }

        public async Task SetParametersAsync(EditContext inputEditContext, List<Guid> value, string incidentType, bool disabled, EventCallback<List<Guid>> valueChanged)
        {
            this.inputEditContext = inputEditContext;
            // Compared before the field is overwritten; the field starts null, so the first call
            // re-filters only when a non-null incident type arrives.
            bool reFilterCategories = this.incidentType != incidentType;
            // Assigns the backing fields directly rather than through the property setters, so
            // SetValue is not involved here.
            this.categoryIds = value;
            this.incidentType = incidentType;
            this.enabled = !disabled;
            this.onValueChanged = valueChanged;
            if (reFilterCategories)
            {
                await FilterCategories();
            }
        }

        private async Task FilterCategories()
        {
            if (allCategories != null)
            {
                var filteredCategories = allCategories.AsQueryable();
                // A deleted category stays listed only while it is selected, so a record that
                // already uses it still shows it; e.g. selection {A} with A and B deleted keeps A
                // and drops B.
                if (CategoryIds != null && CategoryIds.Count > 0)
                {
                    filteredCategories = filteredCategories.Where(c => !c.Deleted || CategoryIds.Contains(c.CategoryId));
                }
                else
                {
                    filteredCategories = filteredCategories.Where(c => !c.Deleted);
                }
                // With an incident type, a category is offered when it lists no incident types or
                // includes this one; without one, only categories not restricted by incident type
                // are offered.
                if (incidentType != null)
                {
                    filteredCategories = filteredCategories.Where(c => c.IncidentTypes == null || c.IncidentTypes.Count == 0 || c.IncidentTypes.Contains(incidentType));
                }
                else
                {
                    filteredCategories = filteredCategories.Where(c => c.IncidentTypes == null || c.IncidentTypes.Count == 0);
                }
                this.categories = filteredCategories.ToList();

                // Keeps only ids still offered, e.g. selection {A, B} with offered {B, C} becomes
                // {B}; Intersect also removes duplicate ids. The result is reported on every pass
                // with a non-null selection, even when nothing was removed.
                if (CategoryIds != null)
                {
                    this.categoryIds = CategoryIds.Intersect(Categories.Select(c => c.CategoryId)).ToList();
                    await ControlValueChanged(CategoryIds);
                }
            }
        }

        /// <summary>
        /// Raises the parent's ValueChanged first. Only when both an EditContext cascade and a
        /// ValueExpression exist does it then mark the bound field as changed, so field-change
        /// handlers such as validation run. Without them, only the callback runs.
        /// </summary>
        public async Task ControlValueChanged(List<Guid> value)
        {
            await onValueChanged.InvokeAsync(value);

            if (inputEditContext != null && valueExpression != null)
            {
                var fieldIdentifer = FieldIdentifier.Create(valueExpression);
                inputEditContext.NotifyFieldChanged(fieldIdentifer);
            }
        }
    }
}
