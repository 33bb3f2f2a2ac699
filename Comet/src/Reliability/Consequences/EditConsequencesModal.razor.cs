/*
 * Shows a modal dialog for renaming an existing consequence identified by ConsequenceId, built in
 * code rather than markup. The injected view model loads the consequence, holds its EditContext
 * and carries out the close and edit actions. The component renders that state and forwards button
 * clicks. Every PropertyChanged from the view model triggers a re-render, which is how loaded data
 * reaches the form.
 */
using Comet.DialogSystem;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using CommonResources = Comet.Resources.Common.Common;
using ConsequencesResources = Comet.Resources.InvestigateModule.Admin.Consequences.Consequences;

namespace Comet.Reliability.Consequences
{
    public partial class EditConsequencesModal : ComponentBase
    {
        [Inject] EditConsequencesModalViewModel ViewModel { get; set; }
        [Parameter] public ModalDialogReference ModalDialogReference { get; set; }
        /// <summary>
        /// Read only once, in OnInitializedAsync; a later change to this parameter does not reload
        /// the consequence.
        /// </summary>
        [Parameter] public Guid ConsequenceId { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Subscribed before the await, so changes raised while InitAsync is loading still
            // re-render the dialog; InvokeAsync keeps StateHasChanged on the renderer's context.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
            // Blazor renders once as soon as this await yields, so that first render reads
            // whatever Consequence and EditConsequenceContext hold before InitAsync completes.
            await ViewModel.InitAsync(ModalDialogReference, ConsequenceId);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfDialog>(0);
            builder.AddComponentParameter(1, "Width", "800");
            builder.AddComponentParameter(2, "IsModal", true);
            // Visible is fixed at true, so the dialog stays open while this component is rendered;
            // closing goes through ViewModel.Close.
            builder.AddComponentParameter(3, "Visible", true);
            builder.AddComponentParameter(4, "AllowDragging", true);
            builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(dialog =>
            {
                dialog.OpenComponent<DialogTemplates>(6);
                dialog.AddComponentParameter(7, "Header", (RenderFragment)(header =>
                {
                    header.OpenElement(8, "p");
                    header.AddContent(9, ConsequencesResources.EditConsequence);
                    header.CloseElement();
                }));
                dialog.AddComponentParameter(10, "Content", (RenderFragment)BuildForm);
                dialog.CloseComponent();

                dialog.OpenComponent<DialogButtons>(11);
                dialog.AddComponentParameter(12, "ChildContent", (RenderFragment)(buttons =>
                {
                    buttons.OpenComponent<DialogButton>(13);
                    buttons.AddComponentParameter(14, "Content", CommonResources.Close);
                    buttons.AddComponentParameter(15, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.Close));
                    buttons.CloseComponent();

                    buttons.OpenComponent<DialogButton>(16);
                    buttons.AddComponentParameter(17, "IsPrimary", true);
                    buttons.AddComponentParameter(18, "Content", CommonResources.Edit);
                    // Both buttons are EventCallbacks bound to this component, so it re-renders
                    // when the handler returns, in addition to any PropertyChanged re-render.
                    buttons.AddComponentParameter(19, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.EditConsequence()));
                    buttons.CloseComponent();
                }));
                dialog.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildForm(RenderTreeBuilder content)
        {
            content.OpenComponent<EditForm>(0);
            // The view model's EditContext, not a Model, drives the form, so field edits and
            // validation messages are recorded on that shared object.
            content.AddComponentParameter(1, "EditContext", ViewModel.EditConsequenceContext);
            content.AddComponentParameter(2, "ChildContent", (RenderFragment<EditContext>)(context => form =>
            {
                // Applies the data-annotation rules of the EditContext's model as fields change
                // and when the form is validated.
                form.OpenComponent<DataAnnotationsValidator>(3);
                form.CloseComponent();

                form.OpenElement(4, "p");
                form.OpenComponent<SfTextBox>(5);
                form.AddComponentParameter(6, "Placeholder", CommonResources.Name);
                form.AddComponentParameter(7, "FloatLabelType", FloatLabelType.Always);
                form.AddComponentParameter(8, "Value", ViewModel.Consequence.Name);
                form.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.Consequence.Name = value));
                // ValueExpression identifies the field the text box reports to the EditContext;
                // the For expression below names the same property so its errors show beside the
                // input.
                form.AddComponentParameter(10, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.Consequence.Name));
                form.CloseComponent();

                form.OpenComponent<ValidationMessage<string>>(11);
                form.AddComponentParameter(12, "For", (Expression<Func<string>>)(() => ViewModel.Consequence.Name));
                form.CloseComponent();
                form.CloseElement();
            }));
            content.CloseComponent();
        }
    }
}
