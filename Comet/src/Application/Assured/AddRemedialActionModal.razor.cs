/*
 * Renders a modal dialog for adding an action against a finding, leaving state and saving to an
 * injected view model. On initialisation the component subscribes to the view model's
 * PropertyChanged so any change re-renders through InvokeAsync, then starts the view model with
 * the dialog reference and finding id. Until the view model reports IsInitialised, the dialog body
 * shows a spinner. After that it shows an EditForm bound to the view model's EditContext, whose
 * fields write straight into CreateModel. Cancel closes the dialog through the reference, and Save
 * calls the view model's AddAction.
 */
using Comet.DialogSystem;
using Microsoft.AspNetCore.Components;
using System;
using Syncfusion.Blazor.Popups;
using System.Threading.Tasks;
using Comet.Shared;
using Comet.Common.Constants;
using Comet.Model.User;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Linq.Expressions;
using Syncfusion.Blazor.Calendars;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Spinner;

namespace Comet.Application.Assured
{
    [Layout(typeof(MainLayout))]
    public class AddRemedialActionModal : ComponentBase
    {
        /// <summary>
        /// Supplied by the caller that opened the dialog; it is handed to the view model and also
        /// used directly by the Cancel button.
        /// </summary>
        [Parameter] public ModalDialogReference ModalDialogReference { get; set; }

        /// <summary>
        /// Identifies the finding the new action belongs to. It is read only once, during
        /// initialisation, so a later change to this parameter is not passed on to the view model.
        /// </summary>
        [Parameter] public Guid FindingId { get; set; }

        [Inject] private AddRemedialActionModalViewModel ViewModel { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // PropertyChanged may be raised outside the renderer's synchronization context, so
            // StateHasChanged is marshalled through InvokeAsync; this re-render is what swaps the
            // spinner for the form once loading finishes.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);

            // Rendering does not depend on this call having finished: BuildContent checks
            // IsInitialised on every render, and the subscription above re-renders when the view
            // model reports a change.
            ViewModel.InitAsync(ModalDialogReference, FindingId);

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Builds the dialog tree by hand. Visible is fixed at true, so the dialog shows for as
        /// long as this component is rendered. Each integer passed to the builder is a sequence
        /// number the renderer uses to match frames between renders, so every position needs its
        /// own fixed value and new elements need unused numbers.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.OpenComponent<SfDialog>(1);
            builder.AddComponentParameter(2, "Visible", true);
            builder.AddComponentParameter(3, "IsModal", true);
            builder.AddComponentParameter(4, "Width", "480px");
            builder.AddComponentParameter(5, "AllowPrerender", false);
            builder.AddComponentParameter(6, "AllowDragging", true);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(dialogBuilder =>
            {
                dialogBuilder.OpenComponent<DialogTemplates>(8);
                dialogBuilder.AddAttribute(9, "Header", (RenderFragment)(headerBuilder => headerBuilder.AddContent(10, "Add Action")));
                // The method group becomes a RenderFragment, so the body is rebuilt from the view
                // model's current state each time the dialog renders.
                dialogBuilder.AddAttribute(11, "Content", (RenderFragment)BuildContent);
                dialogBuilder.CloseComponent();
                dialogBuilder.AddMarkupContent(61, "\r\n        ");
                dialogBuilder.OpenComponent<DialogButtons>(62);
                dialogBuilder.AddAttribute(63, "ChildContent", (RenderFragment)BuildDialogButtons);
                dialogBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Chooses between the form and a loading spinner using IsInitialised; the early return
        /// stops the spinner from rendering alongside the form.
        /// </summary>
        private void BuildContent(RenderTreeBuilder builder)
        {
            if (ViewModel.IsInitialised)
            {
                builder.OpenComponent<EditForm>(12);
                builder.AddComponentParameter(13, "EditContext", ViewModel.EditContext);
                // The EditContext the form passes in is ignored, and the fields bind to
                // ViewModel.CreateModel directly. Validation messages keyed by each For expression
                // only appear if ViewModel.EditContext was built over that same CreateModel
                // instance.
                builder.AddAttribute(14, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormFields));
                builder.CloseComponent();
                return;
            }

            builder.OpenComponent<SfSpinner>(57);
            builder.AddComponentParameter(58, "Size", "60");
            builder.AddComponentParameter(59, "Visible", true);
            builder.AddComponentParameter(60, "CssClass", "e-spinner-overlay");
            builder.CloseComponent();
        }

        /// <summary>
        /// Each input gets the Value, ValueChanged and ValueExpression triple that Blazor uses for
        /// two-way binding: the callback stores the new value in CreateModel, and the expression
        /// tells the form which model field the input stands for.
        /// </summary>
        private void BuildFormFields(RenderTreeBuilder builder)
        {
            // Runs the data annotation attributes of the EditContext's model when fields change or
            // the form is validated; without it the ValidationMessage below has nothing to show.
            builder.OpenComponent<DataAnnotationsValidator>(15);
            builder.CloseComponent();
            builder.AddMarkupContent(16, "\r\n                        ");

            builder.OpenElement(17, "p");
            builder.OpenComponent<SfTextBox>(18);
            builder.AddComponentParameter(19, "Placeholder", "Action*");
            builder.AddComponentParameter(20, "FloatLabelType", FloatLabelType.Always);
            builder.AddComponentParameter(21, "Value", ViewModel.CreateModel.Name);
            // Creating the callback with this as receiver makes the component re-render after the
            // value is stored.
            builder.AddComponentParameter(22, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.CreateModel.Name = value));
            builder.AddComponentParameter(23, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.CreateModel.Name));
            builder.CloseComponent();
            builder.AddMarkupContent(24, "\r\n                            ");
            builder.OpenComponent<ValidationMessage<string>>(25);
            builder.AddComponentParameter(26, "For", (Expression<Func<string>>)(() => ViewModel.CreateModel.Name));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(27, "\r\n                        ");

            builder.OpenElement(28, "p");
            // The value type is Guid?, so the assignee can stay unselected (null); the options
            // come from ViewModel.Users.
            builder.OpenComponent<SfDropDownList<Guid?, UserModel>>(29);
            builder.AddComponentParameter(30, "DataSource", ViewModel.Users);
            builder.AddComponentParameter(31, "Placeholder", "Assignee");
            builder.AddComponentParameter(32, "FloatLabelType", FloatLabelType.Always);
            builder.AddComponentParameter(33, "Value", ViewModel.CreateModel.AssigneeId);
            builder.AddComponentParameter(34, "ValueChanged", EventCallback.Factory.Create<Guid?>(this, value => ViewModel.CreateModel.AssigneeId = value));
            builder.AddComponentParameter(35, "ValueExpression", (Expression<Func<Guid?>>)(() => ViewModel.CreateModel.AssigneeId));
            builder.AddAttribute(36, "ChildContent", (RenderFragment)(fieldsBuilder =>
            {
                fieldsBuilder.OpenComponent<DropDownListFieldSettings>(37);
                // Fields are mapped by property name: Fullname is displayed and UserId becomes the
                // stored value, so both strings must match UserModel's property names exactly.
                fieldsBuilder.AddComponentParameter(38, "Text", "Fullname");
                fieldsBuilder.AddComponentParameter(39, "Value", "UserId");
                fieldsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(40, "\r\n                        ");

            builder.OpenElement(41, "p");
            builder.OpenComponent<SfTextBox>(42);
            builder.AddComponentParameter(43, "Placeholder", "External User (External - Email Address Required)");
            builder.AddComponentParameter(44, "FloatLabelType", FloatLabelType.Always);
            builder.AddComponentParameter(45, "Value", ViewModel.CreateModel.ExternalAssignee);
            builder.AddComponentParameter(46, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.CreateModel.ExternalAssignee = value));
            builder.AddComponentParameter(47, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.CreateModel.ExternalAssignee));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(48, "\r\n                        ");

            builder.OpenElement(49, "p");
            builder.OpenComponent<SfDatePicker<DateTime?>>(50);
            // The picker displays dates using the shared FormatConstants.DateFormat, and DueDate
            // stays null until a date is chosen.
            builder.AddComponentParameter(51, "Format", FormatConstants.DateFormat);
            builder.AddComponentParameter(52, "Placeholder", "Due Date");
            builder.AddComponentParameter(53, "FloatLabelType", FloatLabelType.Always);
            builder.AddComponentParameter(54, "Value", ViewModel.CreateModel.DueDate);
            builder.AddComponentParameter(55, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => ViewModel.CreateModel.DueDate = value));
            builder.AddComponentParameter(56, "ValueExpression", (Expression<Func<DateTime?>>)(() => ViewModel.CreateModel.DueDate));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Save only calls ViewModel.AddAction; this component neither submits the EditForm nor
        /// closes the dialog when Save is clicked.
        /// </summary>
        private void BuildDialogButtons(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DialogButton>(64);
            builder.AddComponentParameter(65, "Content", "Cancel");
            // Close is bound as a method group when the buttons render, so ModalDialogReference
            // has to be set by then.
            builder.AddComponentParameter(66, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ModalDialogReference.Close));
            builder.CloseComponent();
            builder.AddMarkupContent(67, "\r\n            ");
            builder.OpenComponent<DialogButton>(68);
            builder.AddComponentParameter(69, "IsPrimary", true);
            builder.AddComponentParameter(70, "Content", "Save");
            builder.AddComponentParameter(71, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.AddAction));
            builder.CloseComponent();
        }
    }
}
