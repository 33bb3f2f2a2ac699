/*
 * Shows a modal, draggable dialog where the user edits the failure-stage decision logic of a human
 * factors post model as evidence, then cancels or saves. On initialization the component passes
 * its HFPostModel and ModalDialogReference parameters to the injected view model. The text box
 * then reads and writes the view model's HFPostModel rather than the parameter, and validation
 * runs against the view model's edit context. Cancel closes through the dialog reference, while
 * saving and closing are handed entirely to the view model.
 */
using Comet.Application.Investigation.HumanFactorsAnalysis;
using Comet.Application.ViewModels;
using Comet.DialogSystem;
using Comet.Resources.InvestigateModule.Investigation.HumanFactorsAnalysis;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;

namespace Comet.Shared.Components
{
	public class EvidenceModal : ComponentBase
    {
        #region Parameters

        /// <summary>
        /// Parameter to hold the current HFPostModel
        /// </summary>
        [Parameter]
        public HFPostModel HFPostModel { get; set; }

        /// <summary>
        /// Handler to show/hide the modal
        /// </summary>
        [Parameter]
        public ModalDialogReference ModalDialogReference { get; set; }

        #endregion

        #region View Model

        /// <summary>
        /// The view model for the evidence modal
        /// </summary>
        [Inject]
        private EvidenceModalViewModel ViewModel { get; set; }

        #endregion

        /// <summary>
        /// Set by the reference capture in the render tree, so it is null until the text box has
        /// first been rendered.
        /// </summary>
        public SfTextBox TextBox { get; set; }

        /// <summary>
        /// Builds the dialog with the evidence text box and the cancel and save buttons
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Visible is fixed to true, so the dialog shows whenever this component is rendered.
            // With the close icon and Escape both turned off, the Cancel and Save buttons are the
            // only ways out.
            builder.OpenComponent<SfDialog>(0);
            builder.AddComponentParameter(1, "IsModal", true);
            builder.AddComponentParameter(2, "Visible", true);
            builder.AddComponentParameter(3, "Width", "800px");
            builder.AddComponentParameter(4, "AllowPrerender", false);
            builder.AddComponentParameter(5, "ShowCloseIcon", false);
            builder.AddComponentParameter(6, "CloseOnEscape", false);
            builder.AddComponentParameter(7, "AllowDragging", true);
            builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(dialogBuilder =>
            {
                dialogBuilder.OpenComponent<DialogTemplates>(9);
                // An empty header fragment, so the dialog shows no title.
                dialogBuilder.AddComponentParameter(10, "Header", (RenderFragment)(headerBuilder => { }));
                dialogBuilder.AddComponentParameter(11, "Content", (RenderFragment)(contentBuilder =>
                {
                    contentBuilder.OpenComponent<EditForm>(12);
                    // The form gets the view model's EditContext instead of a Model, so
                    // DataAnnotationsValidator checks whatever object that context was built over.
                    contentBuilder.AddComponentParameter(13, "EditContext", ViewModel.EvidenceModalEditContext);
                    contentBuilder.AddComponentParameter(14, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
                    {
                        formBuilder.OpenComponent<DataAnnotationsValidator>(15);
                        formBuilder.CloseComponent();

                        formBuilder.OpenComponent<SfTextBox>(16);
                        formBuilder.AddComponentParameter(17, "Placeholder", Comet.Resources.InvestigateModule.Investigation.HumanFactorsAnalysis.HumanFactorsAnalysis.Evidence);
                        formBuilder.AddComponentParameter(18, "FloatLabelType", FloatLabelType.Always);
                        formBuilder.AddComponentParameter(19, "Multiline", true);
                        // Value, ValueChanged and ValueExpression together make a two-way binding.
                        // Each change is written straight into ViewModel.HFPostModel, and the
                        // expression tells the form which field to validate.
                        formBuilder.AddComponentParameter(20, "Value", ViewModel.HFPostModel.FailureStageDecisionLogic);
                        formBuilder.AddComponentParameter(21, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.HFPostModel.FailureStageDecisionLogic = value));
                        formBuilder.AddComponentParameter(22, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.HFPostModel.FailureStageDecisionLogic));
                        formBuilder.AddComponentReferenceCapture(23, reference => TextBox = (SfTextBox)reference);
                        formBuilder.CloseComponent();

                        formBuilder.OpenComponent<ValidationMessage<string>>(24);
                        // This expression must name the same field as the text box's
                        // ValueExpression, otherwise that field's validation messages are not
                        // shown here.
                        formBuilder.AddComponentParameter(25, "For", (Expression<Func<string>>)(() => ViewModel.HFPostModel.FailureStageDecisionLogic));
                        formBuilder.CloseComponent();
                    }));
                    contentBuilder.CloseComponent();
                }));
                dialogBuilder.CloseComponent();

                dialogBuilder.OpenComponent<DialogButtons>(26);
                dialogBuilder.AddComponentParameter(27, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    buttonBuilder.OpenComponent<DialogButton>(28);
                    buttonBuilder.AddComponentParameter(29, "Content", Comet.Resources.Common.Common.Cancel);
                    // Cancel only calls ModalDialogReference.Cancel. Any text already written into
                    // the model through ValueChanged is not reverted in this component.
                    buttonBuilder.AddComponentParameter(30, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseModal));
                    buttonBuilder.AddComponentParameter(31, "CssClass", "e-outline hf-outline-btn");
                    buttonBuilder.CloseComponent();

                    buttonBuilder.OpenComponent<DialogButton>(32);
                    buttonBuilder.AddComponentParameter(33, "Content", Comet.Resources.Common.Common.Save);
                    buttonBuilder.AddComponentParameter(34, "IsPrimary", true);
                    buttonBuilder.AddComponentParameter(35, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveEvidenceAndClose));
                    buttonBuilder.AddComponentParameter(36, "CssClass", "hf-primary-btn");
                    buttonBuilder.CloseComponent();
                }));
                dialogBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Initial actions for the component
        /// </summary>
        protected override void OnInitialized()
        {
            // Init has to run before the first render, because BuildRenderTree reads
            // ViewModel.EvidenceModalEditContext and ViewModel.HFPostModel.
            ViewModel.Init(HFPostModel, ModalDialogReference);
        }

        /// <summary>
        /// Closing Modal on cancel
        /// </summary>
        public void CloseModal()
        {
            // Closes the dialog as cancelled without passing through the view model.
            ModalDialogReference.Cancel();
        }

        /// <summary>
        /// Saving and closing on save
        /// </summary>
        public void SaveEvidenceAndClose()
        {
            // This method does nothing else, so any validation before saving or closing depends on
            // the view model's SaveAndClose.
            ViewModel.SaveAndClose();
        }
    }
}
