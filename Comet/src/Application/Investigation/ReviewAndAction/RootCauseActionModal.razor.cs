/*
 * Renders a modal dialog for recording an action against a root cause. The dialog shows read-only
 * sections for the root cause, the human factor analysis and preventive prompts, then a form with
 * an optional picker of previously created actions and an action name field. The component keeps
 * no state of its own: OnInitializedAsync hands the dialog reference and the three ids to the view
 * model, and every title, flag, list and bound value is read from that view model on each render.
 * Saving goes to ViewModel.Save through the dialog's OnSave callback, and validation runs against
 * the view model's EditContext.
 */
using Comet.DialogSystem;
using Comet.Shared;
using Comet.Shared.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.DropDowns;

namespace Comet.Application.Investigation.ReviewAndAction
{
    [Layout(typeof(MainLayout))]
    public class RootCauseActionModal : ViewBase<RootCauseActionModalViewModel>
    {
        [Parameter]
        public ModalDialogReference? ModalDialogReference { get; set; }

        /// <summary>
        /// The ids default to Guid.Empty when the host doesn't pass them and reach InitAsync
        /// unchanged, so the view model decides what an empty id means.
        /// </summary>
        [Parameter]
        public Guid CometFactorId { get; set; } = Guid.Empty;

        [Parameter]
        public Guid RootCauseId { get; set; } = Guid.Empty;

        [Parameter]
        public Guid ActionId { get; set; } = Guid.Empty;

        /// <summary>
        /// Blazor renders once before an awaited InitAsync finishes, so every view model property
        /// read below must be usable in its initial state. The ! assumes the dialog host always
        /// supplies the reference; without one, null reaches InitAsync.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await ViewModel.InitAsync(ModalDialogReference!, CometFactorId, RootCauseId, ActionId);
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<CometDialog>(0);
            // Title, SaveText and the save handler are read from the view model on every render,
            // so values set during InitAsync show up on the next render.
            __builder.AddComponentParameter(1, "Title", ViewModel.Title);
            __builder.AddComponentParameter(2, "ShowSave", true);
            __builder.AddComponentParameter(3, "SaveText", ViewModel.SaveText);
            // Creating the callback with this as receiver makes the modal re-render after Save
            // completes, including after an awaited Save.
            __builder.AddComponentParameter(4, "OnSave", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, ViewModel.Save));
            __builder.AddAttribute(5, "Content", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                // Each section is emitted only when its view model flag is set. The justification
                // paragraph sits inside this check, so it needs both RootCauseVisible and
                // RootCauseJustificationVisible.
                if (ViewModel.RootCauseVisible)
                {
                    __builder2.OpenElement(6, "h6");
                    __builder2.AddContent(7, Comet.Resources.InvestigateModule.Investigation.ReviewAndAction.ReviewAndAction.RootCause);
__builder2.CloseElement();
                    __builder2.AddMarkupContent(8, "\r\n            ");
                    __builder2.OpenElement(9, "p");
                    __builder2.OpenElement(10, "b");
                    __builder2.AddContent(11, ViewModel.RootCauseCode);
__builder2.CloseElement();
                    __builder2.AddContent(12, " ");
                    __builder2.AddContent(13, ViewModel.RootCauseText);
__builder2.CloseElement();
                    if (ViewModel.RootCauseJustificationVisible)
                    {
                        __builder2.OpenElement(14, "p");
                        __builder2.OpenElement(15, "b");
__builder2.AddContent(16, Comet.Resources.InvestigateModule.Investigation.ReviewAndAction.ReviewAndAction.RootCauseEvidence);
                        __builder2.CloseElement();
                        __builder2.AddContent(17, " ");
                        __builder2.AddContent(18, ViewModel.RootCauseJustification);
__builder2.CloseElement();
                    }
                }

                if (ViewModel.HumanFactorAnalysisVisible)
                {
                    __builder2.OpenElement(19, "h6");
                    __builder2.AddContent(20, Comet.Resources.InvestigateModule.Investigation.ReviewAndAction.ReviewAndAction.HumanFactorAnalysis);
__builder2.CloseElement();
                    __builder2.AddMarkupContent(21, "\r\n            ");
                    __builder2.OpenElement(22, "p");
                    __builder2.OpenElement(23, "b");
                    __builder2.AddContent(24, Comet.Resources.InvestigateModule.Investigation.ReviewAndAction.ReviewAndAction.SupportingEvidence);
                    __builder2.CloseElement();
                    __builder2.AddContent(25, " ");
                    __builder2.AddContent(26, ViewModel.HumanFactorEvidence);
__builder2.CloseElement();
                    __builder2.AddMarkupContent(27, "\r\n            ");
                    __builder2.OpenElement(28, "p");
                    __builder2.OpenElement(29, "b");
                    __builder2.AddContent(30, Comet.Resources.InvestigateModule.Investigation.ReviewAndAction.ReviewAndAction.FailureStage);
                    __builder2.CloseElement();
                    __builder2.AddContent(31, " ");
                    __builder2.AddContent(32, ViewModel.FailureStage);
                    // Stage and sub-stage are joined with " - ". An empty sub-stage still leaves
                    // the separator, giving text such as "Stage - ".
                    __builder2.AddContent(33, " - ");
                    __builder2.AddContent(34, ViewModel.FailureSubStage);
__builder2.CloseElement();
                    // The PIF list is nested in the human factor block, so it stays hidden
                    // whenever HumanFactorAnalysisVisible is false, whatever its own flag says.
                    if (ViewModel.PerformanceFactorsVisible)
                    {
                        __builder2.OpenElement(35, "p");
                        __builder2.OpenElement(36, "b");
__builder2.AddContent(37, Comet.Resources.InvestigateModule.Investigation.ReviewAndAction.ReviewAndAction.HighImpactPIFIdentified);
                        __builder2.CloseElement();
                        __builder2.AddMarkupContent(38, "\r\n                    ");
                        __builder2.OpenElement(39, "ul");
                        // List items carry no key, so on re-render Blazor matches them by
                        // position. An empty collection leaves the heading with an empty list.
                        foreach (string p in ViewModel.PerformanceFactors)
                        {
                            __builder2.OpenElement(40, "li");
__builder2.AddContent(41, p);
                            __builder2.CloseElement();
                        }
// Closes the ul first and then the paragraph that wraps it, in reverse of the order they were
// opened.
__builder2.CloseElement();
                        __builder2.CloseElement();
                    }
                }

                if (ViewModel.PreventiveActionPromptsVisible)
                {
                    // This heading is fixed markup rather than a resource lookup, so its text is
                    // the same for every culture.
                    __builder2.AddMarkupContent(42, "<h6>Preventive Action Prompts</h6>\r\n            ");
                    __builder2.OpenElement(43, "p");
                    __builder2.OpenElement(44, "ul");
                    foreach (string p in ViewModel.PreventiveActionPrompts)
                    {
                        __builder2.OpenElement(45, "li");
__builder2.AddContent(46, p);
                        __builder2.CloseElement();
                    }
__builder2.CloseElement();
                    __builder2.CloseElement();
                }

                // Passing EditContext instead of Model keeps the validation state in the view
                // model; the validator and the message below both report into that context.
                __builder2.OpenComponent<EditForm>(47);
                __builder2.AddComponentParameter(48, "EditContext", ViewModel.EditContext);
                __builder2.AddAttribute(49, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<EditContext>)((context) => (__builder3) =>
                {
                    // Adds data-annotation validation to the shared EditContext. Messages only
                    // appear for rules declared on the model behind that context.
                    __builder3.OpenComponent<DataAnnotationsValidator>(50);
__builder3.CloseComponent();
                    if (ViewModel.PreviousActionsVisible)
                    {
                        __builder3.OpenElement(51, "p");
                        // The dropdown's values are nullable Guids, so clearing it with the clear
                        // button sets SelectedPreviousActionId back to null.
                        __builder3.OpenComponent<SfDropDownList<Guid?, Comet.Model.Models.Action.ActionLookupModel>>(52);
                        __builder3.AddComponentParameter(53, "Placeholder", Comet.Resources.InvestigateModule.Investigation.ReviewAndAction.ReviewAndAction.SelectPreviouslyCreatedAction);
                        __builder3.AddComponentParameter(54, "FloatLabelType", Syncfusion.Blazor.Inputs.FloatLabelType.Always);
                        __builder3.AddComponentParameter(55, "DataSource", ViewModel.PreviousActions);
                        __builder3.AddComponentParameter(56, "Enabled", ViewModel.PreviousActionsEnabled);
                        __builder3.AddComponentParameter(57, "ShowClearButton", true);
                        __builder3.AddComponentParameter(58, "Value", ViewModel.SelectedPreviousActionId);
                        // ValueChanged writes the picked id straight into the view model, which
                        // gives two-way binding. ValueExpression identifies the bound field for
                        // validation.
                        __builder3.AddComponentParameter(59, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Nullable<System.Guid>>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => ViewModel.SelectedPreviousActionId = __value, ViewModel.SelectedPreviousActionId)));
                        __builder3.AddComponentParameter(60, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.Nullable<System.Guid>>>)(() => ViewModel.SelectedPreviousActionId));
                        __builder3.AddAttribute(61, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                        {
                            // Maps each ActionLookupModel's ActionEntityId to the value and its
                            // Name to the shown text. These strings must match those property
                            // names exactly.
                            __builder4.OpenComponent<DropDownListFieldSettings>(62);
                            __builder4.AddComponentParameter(63, "Value", "ActionEntityId");
                            __builder4.AddComponentParameter(64, "Text", "Name");
__builder4.CloseComponent();
                        }
                        ));
__builder3.CloseComponent();
__builder3.CloseElement();
                    }

                    __builder3.OpenElement(65, "p");
                    __builder3.OpenComponent<Syncfusion.Blazor.Inputs.SfTextBox>(66);
                    // The appended asterisk only marks the label. Whether a name is actually
                    // required depends on the validation rules of the model.
                    __builder3.AddComponentParameter(67, "Placeholder", Comet.Resources.InvestigateModule.Investigation.ReviewAndAction.ReviewAndAction.ActionName + "*");
                    __builder3.AddComponentParameter(68, "FloatLabelType", Syncfusion.Blazor.Inputs.FloatLabelType.Always);
                    // Whether the name can be edited is read from NewActionFieldsEnabled on every
                    // render.
                    __builder3.AddComponentParameter(69, "Enabled", ViewModel.NewActionFieldsEnabled);
                    __builder3.AddComponentParameter(70, "Value", ViewModel.Name);
                    __builder3.AddComponentParameter(71, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => ViewModel.Name = __value, ViewModel.Name)));
                    __builder3.AddComponentParameter(72, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => ViewModel.Name));
__builder3.CloseComponent();
                    __builder3.AddMarkupContent(73, "\r\n                ");
                    __builder3.OpenComponent<ValidationMessage<string>>(74);
                    // For builds its field identifier from ViewModel and Name, so errors show here
                    // only when the EditContext records them against the view model's Name
                    // property.
                    __builder3.AddComponentParameter(75, "For", (System.Linq.Expressions.Expression<System.Func<string>>)(() => ViewModel.Name));
__builder3.CloseComponent();
__builder3.CloseElement();
                }));
__builder2.CloseComponent();
            }));
__builder.CloseComponent();
        }
    }
}
