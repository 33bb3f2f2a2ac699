/*
 * Renders a modal Syncfusion dialog for adding an investigation user role, building the markup
 * directly with a RenderTreeBuilder. The form fields bind two-way to the injected view model's
 * InvestigationUserRole through the view model's EditContext. The Close button calls the view
 * model's Close, and the Add button calls SaveInvestigationUserRole, which validates the form
 * before creating the role. On initialization the component first subscribes to the view model's
 * PropertyChanged so it re-renders, then calls Init with the dialog reference. Disposing the
 * component disposes the view model.
 */
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using CommonResources = Comet.Resources.Common.Common;
using InvestigationUserRoleResources = Comet.Resources.InvestigateModule.Admin.InvestigationUserRoles.InvestigationUserRoles;

namespace Comet.Application.Investigation.AddInvestigationUserRoleModal
{
    [Layout(typeof(MainLayout))]
    public class AddInvestigationUserRoleModal : ComponentBase, IDisposable
    {
        /// <summary>
        /// Supplied by the dialog system that opens this modal; it is handed to the view model's
        /// Init so that the view model can later close this dialog.
        /// </summary>
        [Parameter] public DialogSystem.ModalDialogReference ModalDialogReference { get; set; }
        /// <summary>
        /// Resolved from dependency injection; the view model holds the form model, the EditContext
        /// and the save and close logic that this component only wires up.
        /// </summary>
        [Inject] private AddInvestigationUserRoleViewModel ViewModel { get; set; }

        /// <summary>
        /// The integer arguments are sequence numbers that Blazor's diffing uses to match frames
        /// between renders, so each one must stay fixed to its call site; new calls need numbers
        /// that are not already used rather than a renumbering.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfDialog>(0);
            builder.AddComponentParameter(1, "Width", "800");
            builder.AddComponentParameter(2, "IsModal", true);
            builder.AddComponentParameter(3, "AllowPrerender", false);
            // Visible is fixed to true and nothing in this component sets it to false, so the
            // dialog shows whenever this component is rendered.
            builder.AddComponentParameter(4, "Visible", true);
            builder.AddComponentParameter(5, "AllowDragging", true);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(dialog =>
            {
                dialog.OpenComponent<DialogTemplates>(7);
                dialog.AddAttribute(8, "Header", (RenderFragment)(header =>
                {
                    header.AddContent(9, InvestigationUserRoleResources.InvestigationRole);
                }));
                dialog.AddAttribute(10, "Content", (RenderFragment)(content =>
                {
                    content.OpenElement(11, "p");
                    content.AddContent(12, InvestigationUserRoleResources.AddNewInvestigationRole);
                    content.CloseElement();
                    content.AddMarkupContent(13, "\r\n            ");
                    content.OpenComponent<EditForm>(14);
                    // Passing an existing EditContext instead of a Model makes this form share the
                    // context that SaveInvestigationUserRole validates, so messages produced by
                    // that check appear in this form.
                    content.AddComponentParameter(15, "EditContext", ViewModel.EditInvestigationUserRoleContext);
                    content.AddAttribute(16, "ChildContent", (RenderFragment<EditContext>)(context => form =>
                    {
                        // Attaches data annotation validation to the shared EditContext, so the
                        // view model's Validate call checks whatever validation attributes the
                        // model's properties carry.
                        form.OpenComponent<DataAnnotationsValidator>(17);
                        form.CloseComponent();
                        form.AddMarkupContent(18, "\r\n                ");

                        form.OpenElement(19, "p");
                        form.OpenComponent<SfTextBox>(20);
                        form.AddComponentParameter(21, "Placeholder", InvestigationUserRoleResources.RoleName);
                        form.AddComponentParameter(22, "Value", ViewModel.InvestigationUserRole.RoleName);
                        // The callback writes straight into the view model's model object, and the
                        // lambda reads ViewModel at call time, so a typed value lands on whichever
                        // InvestigationUserRole is current.
                        form.AddComponentParameter(23, "ValueChanged",
                            EventCallback.Factory.Create<string>(this, value => ViewModel.InvestigationUserRole.RoleName = value));
                        // ValueExpression identifies RoleName as the bound field, which lets the
                        // EditContext track edits and validation for that field.
                        form.AddComponentParameter(24, "ValueExpression",
                            (Expression<Func<string>>)(() => ViewModel.InvestigationUserRole.RoleName));
                        form.CloseComponent();
                        form.AddMarkupContent(25, "\r\n                    ");
                        form.OpenComponent<ValidationMessage<string>>(26);
                        // For names the same property as the text box's ValueExpression, so this
                        // message shows exactly the errors recorded for RoleName.
                        form.AddComponentParameter(27, "For",
                            (Expression<Func<string>>)(() => ViewModel.InvestigationUserRole.RoleName));
                        form.CloseComponent();
                        form.CloseElement();
                        form.AddMarkupContent(28, "\r\n\r\n                ");

                        form.OpenElement(29, "p");
                        form.OpenComponent<SfCheckBox<bool>>(30);
                        form.AddComponentParameter(31, "Label", InvestigationUserRoleResources.Lead);
                        form.AddComponentParameter(32, "LabelPosition", LabelPosition.Before);
                        form.AddComponentParameter(33, "Checked", ViewModel.InvestigationUserRole.IsLead);
                        form.AddComponentParameter(34, "CheckedChanged",
                            EventCallback.Factory.Create<bool>(this, value => ViewModel.InvestigationUserRole.IsLead = value));
                        // Same pattern as the text box: the expression ties the checkbox to IsLead
                        // so that the ValidationMessage below can find errors for that field.
                        form.AddComponentParameter(35, "CheckedExpression",
                            (Expression<Func<bool>>)(() => ViewModel.InvestigationUserRole.IsLead));
                        form.CloseComponent();
                        form.AddMarkupContent(36, "\r\n                    ");
                        form.OpenComponent<ValidationMessage<bool>>(37);
                        form.AddComponentParameter(38, "For",
                            (Expression<Func<bool>>)(() => ViewModel.InvestigationUserRole.IsLead));
                        form.CloseComponent();
                        form.CloseElement();
                    }));
                    content.CloseComponent();
                }));
                dialog.CloseComponent();
                dialog.AddMarkupContent(39, "\r\n    ");
                dialog.OpenComponent<DialogButtons>(40);
                dialog.AddAttribute(41, "ChildContent", (RenderFragment)(buttons =>
                {
                    buttons.OpenComponent<DialogButton>(42);
                    buttons.AddComponentParameter(43, "Content", CommonResources.Close);
                    // Close only closes the dialog; it neither saves nor resets the values that
                    // were entered.
                    buttons.AddComponentParameter(44, "OnClick",
                        EventCallback.Factory.Create<MouseEventArgs>(this, new System.Action(ViewModel.Close)));
                    buttons.CloseComponent();
                    buttons.AddMarkupContent(45, "\r\n        ");
                    buttons.OpenComponent<DialogButton>(46);
                    buttons.AddComponentParameter(47, "Content", CommonResources.Add);
                    buttons.AddComponentParameter(48, "IsPrimary", true);
                    // The view model validates first and closes the dialog only after a successful
                    // create, so an invalid form keeps the dialog open with its messages shown.
                    buttons.AddComponentParameter(49, "onclick",
                        EventCallback.Factory.Create<MouseEventArgs>(this,
                            new Func<Task>(() => ViewModel.SaveInvestigationUserRole(ViewModel.InvestigationUserRole))));
                    buttons.CloseComponent();
                }));
                dialog.CloseComponent();
            }));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            // Subscribed before Init so that the InvestigationUserRoles update arriving while Init
            // loads roles already triggers a re-render; InvokeAsync moves StateHasChanged onto the
            // renderer's context because the event may be raised from another thread.
            ViewModel.PropertyChanged += async (sender, e) =>
            {
                await InvokeAsync(StateHasChanged);
            };
            await ViewModel.Init(this.ModalDialogReference);
        }

        /// <summary>
        /// Disposing the view model ends its subscription to the role service's stream.
        /// </summary>
        public void Dispose() => ViewModel.Dispose();
    }
}
