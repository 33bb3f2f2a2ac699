/*
 * Renders the add/edit severity modal in code as a Syncfusion SfDialog whose header, form, open
 * and close events and buttons come from separate builder methods. OnInitialized links the view
 * model's PropertyChanged to re-rendering and passes the dialog reference and optional severity to
 * Init. The form binds two text boxes to the view model's RiskMatrixSeverity under data-annotation
 * validation, and a spinner takes its place while IsLoading is true. Cancel and the dialog's
 * Closed event both call ModalDialogReference.Cancel, while Save goes through the view model's
 * SaveAsync.
 */
using System.Linq.Expressions;
using Comet.Application.IncidentManagement.Admin.RiskMatrixSeverity.RiskMatrixSeverityDialog;
using Comet.DialogSystem;
using Comet.Model.RiskMatrixSeverity;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;
using Syncfusion.Blazor.Spinner;

namespace Comet.Application.IncidentManagement.Admin.RiskMatrixSeverity.RiskMatrixSeverityModal
{
    [Layout(typeof(MainLayout))]
    public class RiskMatrixSeverityModal : ComponentBase
    {
        [Inject]
        private RiskMatrixSeverityModalViewModel ViewModel { get; set; } = null!;

        /// <summary>
        /// Dereferenced with the null-forgiving operator in BuildDialogContent and BuildButtons, so
        /// the dialog system must supply it.
        /// </summary>
        [Parameter]
        public ModalDialogReference? ModalDialogReference { get; set; }

        /// <summary>
        /// Null means add: it gives the "Add" header and a blank form.
        /// </summary>
        [Parameter]
        public RiskMatrixSeverityModel? RiskMatrixSeverity { get; set; }

        protected override void OnInitialized()
        {
            // Attached before Init so property changes raised there also request a render.
            // InvokeAsync runs StateHasChanged on the component's dispatcher, because changes can
            // come from async continuations.
            ViewModel.PropertyChanged += async (sender, e) => { await InvokeAsync(StateHasChanged); };
            ViewModel.Init(ModalDialogReference!, RiskMatrixSeverity!);
        }

        private void BeforeOpen(BeforeOpenEventArgs args)
        {
            // Setting MaxHeight to null removes the dialog's height cap, so the form is not
            // limited to a computed maximum.
            args.MaxHeight = null;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are hand-assigned constants, unique across all the builder methods,
            // and the renderer's diffing relies on them; keep them fixed when editing.
            builder.OpenComponent<SfDialog>(0);
            builder.AddComponentParameter(1, "Width", "800");
            builder.AddComponentParameter(2, "IsModal", true);
            builder.AddComponentParameter(3, "Visible", true);
            builder.AddComponentParameter(4, "AllowPrerender", false);
            builder.AddComponentParameter(5, "AllowDragging", true);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)BuildDialogContent);
            builder.CloseComponent();
        }

        private void BuildDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DialogTemplates>(7);
            builder.AddAttribute(8, "Header", (RenderFragment)BuildHeader);
            builder.AddAttribute(10, "Content", (RenderFragment)BuildContent);
            builder.CloseComponent();

            builder.OpenComponent<DialogEvents>(51);
            builder.AddComponentParameter(52, "OnOpen", EventCallback.Factory.Create<BeforeOpenEventArgs>(this, BeforeOpen));
            // Closing the dialog by any route cancels the reference, the same as the Cancel
            // button.
            builder.AddComponentParameter(53, "Closed", EventCallback.Factory.Create<CloseEventArgs>(this, ModalDialogReference!.Cancel));
            builder.CloseComponent();

            builder.OpenComponent<DialogButtons>(55);
            builder.AddAttribute(56, "ChildContent", (RenderFragment)BuildButtons);
            builder.CloseComponent();
        }

        private void BuildHeader(RenderTreeBuilder builder)
        {
            // Chosen from the parameter, not the view model, so the header reflects what the
            // caller passed.
            builder.AddContent(9, (RiskMatrixSeverity != null ? "Edit" : "Add") + " Severity");
        }

        private void BuildContent(RenderTreeBuilder builder)
        {
            // Init clears IsLoading before the first render, so the spinner shows only if
            // IsLoading is set again.
            if (!ViewModel.IsLoading)
            {
                builder.OpenComponent<EditForm>(11);
                builder.AddComponentParameter(12, "EditContext", ViewModel.EditContext);
                // The lambda ignores the form's context and returns BuildFormFields as the
                // fragment.
                builder.AddAttribute(13, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormFields));
                builder.CloseComponent();
                return;
            }

            builder.OpenComponent<SfSpinner>(46);
            builder.AddComponentParameter(47, "Size", "60");
            builder.AddComponentParameter(48, "Visible", true);
            builder.AddComponentParameter(49, "CssClass", "e-spinner-overlay");
            builder.CloseComponent();
        }

        private void BuildFormFields(RenderTreeBuilder builder)
        {
            // Validates against data annotations on the update model through the EditForm's
            // cascaded EditContext.
            builder.OpenComponent<DataAnnotationsValidator>(14);
            builder.CloseComponent();

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "d-flex justify-content-center");
            builder.AddAttribute(18, "style", "gap: 15px;");
            builder.OpenElement(19, "p");
            builder.AddAttribute(20, "class", "flex-grow-1");
            builder.OpenComponent<SfTextBox>(21);
            builder.AddComponentParameter(22, "Placeholder", "Name*");
            builder.AddComponentParameter(23, "FloatLabelType", FloatLabelType.Always);
            // Value, ValueChanged and ValueExpression together do what @bind-Value does.
            // ValueChanged writes straight into the view model's model, and ValueExpression lets
            // validation tie messages to Name.
            builder.AddComponentParameter(24, "Value", ViewModel.RiskMatrixSeverity.Name);
            builder.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.RiskMatrixSeverity.Name = value));
            builder.AddComponentParameter(26, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.RiskMatrixSeverity.Name));
            builder.CloseComponent();
            builder.OpenComponent<ValidationMessage<string>>(28);
            // Must name the same property as ValueExpression for field messages to appear here.
            builder.AddComponentParameter(29, "For", (Expression<Func<string>>)(() => ViewModel.RiskMatrixSeverity.Name));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "d-flex justify-content-center");
            builder.AddAttribute(33, "style", "gap: 15px;");
            builder.OpenElement(34, "p");
            builder.AddAttribute(35, "class", "flex-grow-1");
            builder.OpenComponent<SfTextBox>(36);
            builder.AddComponentParameter(37, "Multiline", true);
            builder.AddComponentParameter(38, "Placeholder", "Description*");
            builder.AddComponentParameter(39, "FloatLabelType", FloatLabelType.Always);
            // Same binding trio as Name, aimed at Description.
            builder.AddComponentParameter(40, "Value", ViewModel.RiskMatrixSeverity.Description);
            builder.AddComponentParameter(41, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.RiskMatrixSeverity.Description = value));
            builder.AddComponentParameter(42, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.RiskMatrixSeverity.Description));
            builder.CloseComponent();
            builder.OpenComponent<ValidationMessage<string>>(44);
            builder.AddComponentParameter(45, "For", (Expression<Func<string>>)(() => ViewModel.RiskMatrixSeverity.Description));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildButtons(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DialogButton>(57);
            builder.AddComponentParameter(58, "Content", "Cancel");
            builder.AddComponentParameter(59, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ModalDialogReference!.Cancel));
            builder.CloseComponent();

            builder.OpenComponent<DialogButton>(61);
            builder.AddComponentParameter(62, "IsPrimary", true);
            builder.AddComponentParameter(63, "Content", "Save");
            // SaveAsync closes the dialog itself on success; on invalid input the dialog stays
            // open showing messages.
            builder.AddComponentParameter(64, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.SaveAsync));
            builder.CloseComponent();
        }
    }
}
