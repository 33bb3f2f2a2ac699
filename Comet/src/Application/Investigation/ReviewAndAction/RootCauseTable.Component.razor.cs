/*
 * Renders an editable table of root causes, each followed by rows for the actions attached to it.
 * Incoming parameters are copied onto the view model before the component's own properties are
 * set. OnParametersSet then tells the view model to refresh, and the markup reads RootCauses and
 * ReadOnly from the view model rather than from this component. Justification edits, editing state
 * and add, edit and delete clicks are routed to view model methods together with the affected row.
 * Error styling and messages come from the view model's per-row checks.
 */
using Comet.Shared;
using Comet.Shared.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;

namespace Comet.Application.Investigation.ReviewAndAction
{
    [Layout(typeof(MainLayout))]
    public class RootCauseTable : ViewBase<RootCauseTableViewModel>
    {
        /// <summary>
        /// Each parameter declared here needs a matching property on the view model, because
        /// SetParametersAsync assigns every incoming parameter to it as well.
        /// </summary>
        [Parameter]
        public List<ReviewAndActionViewModel.RootCauseRow>? RootCauses { get; set; }

        [Parameter]
        public bool ReadOnly { get; set; } = false;

        /// <summary>
        /// Copies onto the view model before calling the base, because the base call sets this
        /// component's properties and then runs OnParametersSet. Reversing the order would let
        /// ParametersSet see the previous values.
        /// </summary>
        public override Task SetParametersAsync(ParameterView parameters)
        {
            parameters.SetParameterProperties(ViewModel);
            return base.SetParametersAsync(parameters);
        }

        /// <summary>
        /// Runs after both copies of the parameters are in place, on the first render and each time
        /// the parent passes parameters again.
        /// </summary>
        protected override void OnParametersSet()
        {
            ViewModel.ParametersSet();
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "table");
            __builder.AddAttribute(1, "class", "root-causes");
__builder.OpenElement(2, "thead");
__builder.OpenElement(3, "tr");
            // The header checkbox is static markup with no binding or handler.
            __builder.AddMarkupContent(4, "<th class=\"root-causes__selector\"><input type=\"checkbox\"></th>\r\n            ");
            __builder.OpenElement(5, "th");
__builder.AddContent(6, Comet.Resources.InvestigateModule.Investigation.ReviewAndAction.ReviewAndAction.RootCause);
            __builder.CloseElement();
            __builder.AddMarkupContent(7, "\r\n            ");
            __builder.OpenElement(8, "th");
__builder.AddContent(9, Comet.Resources.InvestigateModule.Investigation.ReviewAndAction.ReviewAndAction.Justification);
            __builder.CloseElement();
            __builder.AddMarkupContent(10, "\r\n            ");
            __builder.AddMarkupContent(11, "<th class=\"root-causes__actions\">&nbsp;</th>");
__builder.CloseElement();
__builder.CloseElement();
            __builder.AddMarkupContent(12, "\r\n    ");
            __builder.OpenElement(13, "tbody");
            // The view model's RootCauses must be non-null by render time. The ! only silences the
            // nullability check, and a null list throws here.
            foreach (var rootCause in ViewModel.RootCauses!)
            {
                __builder.OpenElement(14, "tr");
                __builder.AddAttribute(15, "class", "root-causes__row");
                // Keys keep each row, and the inline editor inside it, attached to the same root
                // cause when the list changes order. Root cause and action rows share this tbody,
                // so all their ids must be distinct, or Blazor throws on the duplicate key.
                __builder.SetKey(rootCause.Id);
                __builder.AddMarkupContent(16, "<td class=\"root-causes__selector\"><div class=\"root-causes__cell\"><input type=\"checkbox\"></div></td>\r\n                ");
                __builder.OpenElement(17, "td");
                __builder.OpenElement(18, "div");
                __builder.AddAttribute(19, "class", "root-causes__cell");
                __builder.OpenElement(20, "b");
__builder.AddContent(21, rootCause.Code);
                __builder.CloseElement();
                __builder.AddContent(22, " ");
                __builder.AddContent(23, rootCause.Text);
__builder.CloseElement();
__builder.CloseElement();
                __builder.AddMarkupContent(24, "\r\n                ");
                __builder.OpenElement(25, "td");
                // The error class is decided per row by HasJustificationError, so an invalid
                // justification marks only its own cell.
                __builder.AddAttribute(26, "class", ComponentBaseExtensions.Classes(this, "root-causes__justification", ComponentBaseExtensions.IfClass(this, ViewModel.HasJustificationError(rootCause), "error")));
                __builder.OpenComponent<Comet.Shared.InlineEditor.InlineTextEditor>(27);
                __builder.AddComponentParameter(28, "Label", Comet.Resources.InvestigateModule.Investigation.ReviewAndAction.ReviewAndAction.Justification);
                __builder.AddComponentParameter(29, "Required", true);
                __builder.AddComponentParameter(30, "Disabled", ViewModel.ReadOnly);
                __builder.AddComponentParameter(31, "Multiline", true);
                __builder.AddComponentParameter(32, "Value", ViewModel.GetJustification(rootCause));
                // Edits go through JustificationChanged with the row rather than binding a
                // property, so the view model decides where the text is stored, and
                // GetJustification supplies the shown value. The foreach variable is fresh on each
                // pass, so every callback targets its own row.
                __builder.AddComponentParameter(33, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, (string v) => ViewModel.JustificationChanged(rootCause, v)));
                __builder.AddComponentParameter(34, "IsEditing", rootCause.IsEditing);
                // Editing state is read from the row, but changes go through
                // JustificationIsEditing instead of being assigned to the row directly.
                __builder.AddComponentParameter(35, "IsEditingChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, (bool v) => { ViewModel.JustificationIsEditing(rootCause, v); }));
__builder.CloseComponent();
__builder.CloseElement();
                __builder.AddMarkupContent(36, "\r\n                ");
                __builder.OpenElement(37, "td");
                __builder.AddAttribute(38, "class", "root-causes__actions " + ComponentBaseExtensions.IfClass(this, ViewModel.HasActionError(rootCause), "error"));
                __builder.OpenElement(39, "div");
                __builder.AddAttribute(40, "class", "root-causes__cell");
// GetActionError's result is rendered as text in the cell, while HasActionError sets the class on
// the cell around it.
__builder.AddContent(41, ViewModel.GetActionError(rootCause));
                // In read-only mode the Add button is left out entirely, and the same flag
                // disables the justification editor above.
                if (!ViewModel.ReadOnly)
                {
                    __builder.OpenElement(42, "div");
                    __builder.AddAttribute(43, "class", "root-causes__buttons");
                    __builder.OpenComponent<SfButton>(44);
                    __builder.AddComponentParameter(45, "CssClass", "e-small");
                    __builder.AddComponentParameter(46, "IsPrimary", true);
                    __builder.AddComponentParameter(47, "IconCss", "far fa-plus");
                    __builder.AddComponentParameter(48, "Content", Comet.Resources.Common.Common.Add);
                    // Callbacks created with this as receiver re-render the table after AddAction,
                    // EditAction or DeleteAction completes.
                    __builder.AddComponentParameter(49, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel!.AddAction(rootCause)));
                    __builder.AddComponentParameter(50, "title", Comet.Resources.Common.Common.Add);
__builder.CloseComponent();
__builder.CloseElement();
                }
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();

                // Action rows come straight after their root cause row, only when HasActions is
                // true, in the order GetActions returns them.
                if (rootCause.HasActions)
                {
                    foreach (var action in ViewModel.GetActions(rootCause))
                    {
                        __builder.OpenElement(51, "tr");
                        __builder.AddAttribute(52, "class", "root-causes__row root-causes__action-row");
                        __builder.SetKey(action.Id);
                        __builder.AddMarkupContent(53, "<td class=\"root-causes__selector\">&nbsp;</td>\r\n                        ");
                        __builder.OpenElement(54, "td");
                        // The action name spans the root cause and justification columns, so the
                        // selector and buttons columns stay aligned with the rows above.
                        __builder.AddAttribute(55, "colspan", "2");
                        __builder.OpenElement(56, "div");
                        __builder.AddAttribute(57, "class", "root-causes__cell");
__builder.AddContent(58, action.Name);
__builder.CloseElement();
__builder.CloseElement();
                        __builder.AddMarkupContent(59, "\r\n                        ");
                        __builder.OpenElement(60, "td");
                        __builder.AddAttribute(61, "class", "root-causes__actions");
                        __builder.OpenElement(62, "div");
                        __builder.AddAttribute(63, "class", "root-causes__cell");
                        __builder.OpenComponent<CometActionButton>(64);
                        __builder.AddComponentParameter(65, "IconClass", "fa-pencil");
                        __builder.AddComponentParameter(66, "Label", Comet.Resources.Common.Common.Edit);
                        __builder.AddComponentParameter(67, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.EditAction(action)));
__builder.CloseComponent();
                        __builder.AddMarkupContent(68, "\r\n                                ");
                        __builder.OpenComponent<CometActionButton>(69);
                        __builder.AddComponentParameter(70, "IconClass", "fa-trash");
                        __builder.AddComponentParameter(71, "Label", Comet.Resources.Common.Common.Delete);
                        __builder.AddComponentParameter(72, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.DeleteAction(action)));
__builder.CloseComponent();
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
                    }
                }
            }
__builder.CloseElement();
__builder.CloseElement();
        }
    }
}
