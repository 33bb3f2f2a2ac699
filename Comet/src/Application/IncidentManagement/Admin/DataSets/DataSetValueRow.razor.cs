/*
 * Renders one row of a data set's value list in one of three states. In the editing state it shows
 * a validated text box bound to the value's Name, with confirm and cancel icons. An existing
 * value, one with a non-empty id, shows its name with edit and delete icons. A value with an empty
 * id that is not being edited shows an "Add New Value" placeholder. The parent's callbacks go to
 * the view model once at initialisation. The value and data set id are pushed in on every
 * parameter update, and each view model property change triggers a re-render.
 */
using System;
using System.Linq.Expressions;
using Comet.Model.Models.DataSet;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Inputs;

namespace Comet.Application.IncidentManagement.Admin.DataSets
{
    [Layout(typeof(MainLayout))]
    public class DataSetValueRow : ComponentBase
    {
        /// <summary>
        /// Added to every element this component emits so that styles scoped by it apply. It must
        /// match the literal attribute written inside the markup strings further down.
        /// </summary>
        private const string ScopeAttribute = "b-mmteyyxowj";

        [Inject] 
        private DataSetValueRowViewModel ViewModel { get; set; }

        [Parameter]
        public DataSetValueModel DataSetValue { get; set; }

        [Parameter]
        public Guid DataSetId { get; set; }

        [Parameter]
        public EventCallback<DataSetValueModel> OnDataSetValueAdded { get; set; }

        [Parameter]
        public EventCallback<Guid> OnDataSetValueDeleted { get; set; }

        protected override void OnInitialized()
        {
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);

            // The callbacks are captured only here, so callbacks the parent swaps in later are not
            // seen by the view model.
            ViewModel.Init(OnDataSetValueAdded, OnDataSetValueDeleted);
        }

        protected override void OnParametersSet()
        {
            // Runs after OnInitialized and again whenever the parent re-renders with parameters,
            // so the view model always holds the latest value and data set id.
            ViewModel.SetState(DataSetValue, DataSetId);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Every sequence number is a fixed constant tied to its position, which lets the
            // renderer match elements between renders. Numbers must stay unique and must not be
            // computed at run time.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, ScopeAttribute);

            // Until the view model reports it is initialised, only the empty outer div is
            // rendered.
            if (ViewModel.IsInitialized)
            {
                // The conditions are exclusive. The first branch needs editing, the second needs a
                // non-empty id, and the third needs an empty id with no editing. So exactly one
                // state renders at a time.
                if (ViewModel.IsEditing)
                {
                    builder.OpenElement(2, "div");
                    builder.AddAttribute(3, "class", "data-set-value-row");
                    builder.AddAttribute(4, ScopeAttribute);

                    builder.OpenElement(5, "div");
                    builder.AddAttribute(6, "class", "edit-name-input");
                    builder.AddAttribute(7, ScopeAttribute);

                    builder.OpenComponent<EditForm>(8);
                    // The form is driven by the view model's EditContext rather than a Model. The
                    // DataAnnotationsValidator therefore checks whatever object that context was
                    // built for.
                    builder.AddComponentParameter(9, "EditContext", ViewModel.EditContext);
                    builder.AddComponentParameter(10, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
                    {
                        formBuilder.OpenComponent<DataAnnotationsValidator>(11);
                        formBuilder.CloseComponent();
                        formBuilder.AddMarkupContent(12, "\r\n                        ");

                        formBuilder.OpenComponent<SfTextBox>(13);
                        formBuilder.AddComponentParameter(14, "CssClass", "mr-3");
                        formBuilder.AddComponentParameter(15, "Value", ViewModel.DataSetValue.Name);
                        // Writes the typed text straight into DataSetValue.Name. With Value and
                        // ValueExpression this forms a two-way binding, and the expression tells
                        // validation which field the input belongs to.
                        formBuilder.AddComponentParameter(16, "ValueChanged",
                            EventCallback.Factory.Create<string>(this, (string value) => ViewModel.DataSetValue.Name = value));
                        formBuilder.AddComponentParameter(17, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.DataSetValue.Name));
                        formBuilder.CloseComponent();
                        formBuilder.AddMarkupContent(18, "\r\n                        ");

                        formBuilder.OpenComponent<ValidationMessage<string>>(19);
                        // Shows validation messages for the same Name field, identified by the
                        // same expression as the text box.
                        formBuilder.AddComponentParameter(20, "For", (Expression<Func<string>>)(() => ViewModel.DataSetValue.Name));
                        formBuilder.CloseComponent();
                    }));
                    builder.CloseComponent();

                    builder.CloseElement();
                    builder.AddMarkupContent(21, "\r\n                ");

                    builder.OpenElement(22, "div");
                    builder.AddAttribute(23, "class", "data-set-value-row-action-buttons");
                    builder.AddAttribute(24, ScopeAttribute);

                    builder.OpenElement(25, "i");
                    builder.AddAttribute(26, "class", "far fa-check mr-2");
                    // The confirm icon hands the edit to OnNewValueCreated. Stopping propagation
                    // keeps the click from reaching handlers on enclosing elements.
                    builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.OnNewValueCreated));
                    builder.AddEventStopPropagationAttribute(28, "onclick", true);
                    builder.AddAttribute(29, ScopeAttribute);
                    builder.CloseElement();
                    builder.AddMarkupContent(30, "\r\n                    ");

                    builder.OpenElement(31, "i");
                    builder.AddAttribute(32, "class", "far fa-times");
                    // The cancel icon calls CancelEdit, which is left to decide what happens to
                    // the typed name.
                    builder.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.CancelEdit));
                    builder.AddEventStopPropagationAttribute(34, "onclick", true);
                    builder.AddAttribute(35, ScopeAttribute);
                    builder.CloseElement();

                    // Closes the action-buttons div and then the row div, in that order, to
                    // balance the opens above.
                    builder.CloseElement();
                    builder.CloseElement();
                }
                else if (ViewModel.DataSetValue.DataSetValueId != Guid.Empty)
                {
                    builder.OpenElement(36, "div");
                    builder.AddAttribute(37, "class", "data-set-value-row");
                    builder.AddAttribute(38, ScopeAttribute);

                    builder.OpenElement(39, "div");
                    builder.AddAttribute(40, "class", "data-set-value-name-container");
                    builder.AddAttribute(41, ScopeAttribute);

                    builder.OpenElement(42, "span");
                    builder.AddAttribute(43, "class", "data-set-value-name");
                    builder.AddAttribute(44, ScopeAttribute);
                    builder.AddContent(45, ViewModel.DataSetValue.Name);
                    builder.CloseElement();

                    builder.CloseElement();
                    builder.AddMarkupContent(46, "\r\n                ");

                    builder.OpenElement(47, "div");
                    builder.AddAttribute(48, "class", "data-set-value-row-action-buttons");
                    builder.AddAttribute(49, ScopeAttribute);

                    builder.OpenElement(50, "i");
                    builder.AddAttribute(51, "class", "far fa-pencil mr-3");
                    // The pencil calls the same EditRow as the new-value placeholder, switching
                    // this row into the editing state.
                    builder.AddAttribute(52, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.EditRow));
                    builder.AddEventStopPropagationAttribute(53, "onclick", true);
                    builder.AddAttribute(54, ScopeAttribute);
                    builder.CloseElement();
                    builder.AddMarkupContent(55, "\r\n                    ");

                    builder.OpenElement(56, "i");
                    builder.AddAttribute(57, "class", "far fa-trash");
                    // The delete icon goes through the view model's OnValueDeleted, which holds
                    // the deleted callback passed in at initialisation.
                    builder.AddAttribute(58, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.OnValueDeleted));
                    builder.AddEventStopPropagationAttribute(59, "onclick", true);
                    builder.AddAttribute(60, ScopeAttribute);
                    builder.CloseElement();

                    builder.CloseElement();
                    builder.CloseElement();
                }

                if (ViewModel.DataSetValue.DataSetValueId == Guid.Empty && !ViewModel.IsEditing)
                {
                    builder.OpenElement(61, "div");
                    builder.AddAttribute(62, "class", "new-data-set-value-row");
                    // Clicking anywhere on the placeholder enters editing for the empty value, so
                    // the same form is used to create a value as to rename one.
                    builder.AddAttribute(63, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.EditRow));
                    builder.AddEventStopPropagationAttribute(64, "onclick", true);
                    builder.AddAttribute(65, ScopeAttribute);
                    builder.AddMarkupContent(66, "<i class=\"far fa-plus mr-2\" b-mmteyyxowj></i>\r\n                ");
                    builder.AddMarkupContent(67, "<span b-mmteyyxowj>Add New Value</span>");
                    builder.CloseElement();
                }
            }

            // Closes the outer div, which is rendered whether or not the view model is
            // initialised.
            builder.CloseElement();
        }
    }
}
