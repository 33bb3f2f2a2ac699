/*
 * Renders one investigation action as a row that switches between a read view and an inline editor
 * according to the view model's IsEditing flag. The read view shows the action text. Only when
 * neither the investigation nor the action is closed, it also shows pencil and trash icons that
 * start editing or ask to delete. The edit view shows a two-way bound text box for ActionString,
 * with check and cross icons that save or cancel. The component hands its three parameters to the
 * injected view model once in OnInitialized, re-renders whenever the model raises PropertyChanged,
 * and disposes the model along with itself.
 */
using System;
using Comet.Model.InvestigationAction;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.DropDowns;
using Comet.Shared;
using Comet.Resources.InvestigateModule.Investigation.Actions;

namespace Comet.Application.Investigation.PreventativeActionRow
{
    [Layout(typeof(MainLayout))]
    public class PreventiveActionRow : ComponentBase, IDisposable
    {
        #region Methods

        /// <summary>
        /// The two branches use different sequence numbers, so switching modes replaces the row's
        /// inner content instead of patching one element into the other.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "action-row");
            if (this.ViewModel.IsEditing)
            {
                __builder.OpenComponent<global::Syncfusion.Blazor.Inputs.SfTextBox>(3);
                __builder.AddComponentParameter(4, "CssClass", "mr-3");
                __builder.AddComponentParameter(5, "Placeholder", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(global::Comet.Resources.InvestigateModule.Investigation.Actions.Actions.Action));
                __builder.AddComponentParameter(6, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(this.ViewModel.ActionString));
                // Each change is written straight into ViewModel.ActionString. The draft stays in
                // the view model until UpdateActionAsync sends it or CancelEdit restores the
                // stored name.
                __builder.AddComponentParameter(7, "ValueChanged", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => this.ViewModel.ActionString = __value, this.ViewModel.ActionString)));
                __builder.AddComponentParameter(8, "ValueExpression", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Linq.Expressions.Expression<global::System.Func<System.String>>>(() => this.ViewModel.ActionString));
                __builder.CloseComponent();
                __builder.AddMarkupContent(9, "\r\n        ");
                __builder.OpenElement(10, "i");
                __builder.AddAttribute(11, "class", "far fa-check mr-3");
                // The check icon saves the draft. An empty or whitespace draft keeps the editor
                // open and shows a warning toast instead.
                __builder.AddAttribute(12, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, this.ViewModel.UpdateActionAsync));
                __builder.CloseElement();
                __builder.AddMarkupContent(13, "\r\n        ");
                __builder.OpenElement(14, "i");
                __builder.AddAttribute(15, "class", "far fa-times");
                __builder.AddAttribute(16, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, this.ViewModel.CancelEdit));
                __builder.CloseElement();
            }
            else
            {
                __builder.OpenElement(17, "span");
                __builder.AddAttribute(18, "class", "mr-auto");
                __builder.AddContent(19, this.ViewModel.ActionString);
                __builder.CloseElement();
                // Edit and delete are offered only while both flags are false. For example, an
                // open investigation with a closed action shows only the text.
                if (!this.ViewModel.IsClosed && !this.ViewModel.IsActionClosed)
                {
                    __builder.OpenElement(20, "i");
                    __builder.AddAttribute(21, "class", "far fa-pencil mr-3");
                    __builder.AddAttribute(22, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, this.ViewModel.EnableEdit));
                    __builder.CloseElement();
                    __builder.AddMarkupContent(23, "\r\n            ");
                    __builder.OpenElement(24, "i");
                    __builder.AddAttribute(25, "class", "far fa-trash");
                    // Deletion goes through a yes/no confirmation first.
                    __builder.AddAttribute(26, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, this.ViewModel.ConfirmAndDeleteActionAsync));
                    __builder.CloseElement();
                }
            }
            __builder.CloseElement();
        }
        
        /// <summary>
        /// Init runs only here, so later parameter values from the parent are not forwarded. The
        /// row follows changes to its action through the view model's subscription to the actions
        /// list instead.
        /// </summary>
        protected override void OnInitialized()
        {
            ViewModel.PropertyChanged += async (sender, e) =>
            {
                await InvokeAsync(StateHasChanged);
            };
            // The handler is attached before Init, so the property changes that Init makes already
            // trigger a render.
            ViewModel.Init(InvestigationId, InvestigationAction, IsClosed);
            base.OnInitialized();
        }
        
        /// <summary>
        /// Disposing the view model ends its subscription to the actions list.
        /// </summary>
        public void Dispose() => ViewModel?.Dispose();

        #endregion

        #region Parameters

        [Parameter]
        public Guid InvestigationId { get; set; }

        [Parameter]
        public InvestigationActionModel InvestigationAction { get; set; }

        /// <summary>
        /// This says whether the whole investigation is closed. The view model copies it once at
        /// initialization.
        /// </summary>
        [Parameter]
        public bool IsClosed { get; set; }

        [Inject]
        private PreventiveActionRowViewModel ViewModel { get; set; }

        #endregion
    }
}
