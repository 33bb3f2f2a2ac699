/*
 * Renders a filterable, box-style multi-select of categories whose items and selection come from
 * an injected CategoryMultiSelectViewModel rather than straight from the parameters. Blazor runs
 * OnInitializedAsync before the first OnParametersSetAsync. OnInitializedAsync hooks view-model
 * change notifications to a re-render and starts the category load. OnParametersSetAsync then
 * pushes the bound value, incident type, disabled flag and callback into the view model on every
 * parameter update. A change the user makes in the dropdown goes back through the view model,
 * which raises ValueChanged and tells the surrounding EditContext that the field changed.
 */
using Comet.Model.Category;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.DropDowns;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Comet.Shared.Components.CategoryMultiSelect
{
    public class CategoryMultiSelect : ComponentBase
    {
        [Parameter]
        public List<Guid> Value { get; set; }

        [CascadingParameter]
        protected EditContext InputEditContext { get; set; }

        [Parameter]
        public Expression<Func<List<Guid>>> ValueExpression { get; set; }

        [Parameter]
        public EventCallback<List<Guid>> ValueChanged { get; set; }

        [Parameter]
        public string IncidentType { get; set; }

        [Parameter]
        public bool Disabled { get; set; }

        [Inject]
        CategoryMultiSelectViewModel ViewModel { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfMultiSelect<List<Guid>, CategoryModel>>(0);
            // The displayed selection is the view model's copy, which filtering may have pruned,
            // so it can differ from the Value the parent bound.
            builder.AddComponentParameter(1, "Value", ViewModel.CategoryIds);
            builder.AddComponentParameter(2, "DataSource", (IEnumerable<CategoryModel>)ViewModel.Categories);
            builder.AddComponentParameter(3, "Mode", VisualMode.Box);
            builder.AddComponentParameter(4, "AllowFiltering", true);
            builder.AddComponentParameter(5, "Enabled", ViewModel.Enabled);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MultiSelectFieldSettings>(7);
                // These strings are property names on CategoryModel: Name is the shown text and
                // CategoryId is the value stored in the List<Guid>.
                content.AddComponentParameter(8, "Text", "Name");
                content.AddComponentParameter(9, "Value", "CategoryId");
                content.CloseComponent();

                content.OpenComponent<MultiSelectEvents<List<Guid>, CategoryModel>>(10);
                // The change goes through the view model instead of straight to ValueChanged, so
                // the EditContext is notified as well.
                content.AddComponentParameter(11, "ValueChange",
                    EventCallback.Factory.Create<MultiSelectChangeEventArgs<List<Guid>>>(this, args => ViewModel.ControlValueChanged(args.Value)));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }

        protected override Task OnInitializedAsync()
        {
            // InvokeAsync runs StateHasChanged on the component's dispatcher, so view-model
            // changes raised outside a render still redraw the control.
            ViewModel.PropertyChanged += (sender, e) => InvokeAsync(StateHasChanged);
            return ViewModel.InitAsync(ValueExpression);
        }

        protected override Task OnParametersSetAsync() => ViewModel.SetParametersAsync(InputEditContext, Value, IncidentType, Disabled, ValueChanged);
    }
}
