/*
 * Shows a modal dialog with one name field for a new consequence, built in code rather than
 * markup. The injected view model owns the edited model, its EditContext, and the close and save
 * actions. The component only renders that state and routes button clicks back to the view model.
 * Init receives the dialog reference before the first render, and every PropertyChanged from the
 * view model triggers a re-render.
 */
using Comet.Common;
using Comet.DialogSystem;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;
using System;
using System.Linq.Expressions;
using CommonResources = Comet.Resources.Common.Common;
using ConsequencesResources = Comet.Resources.InvestigateModule.Admin.Consequences.Consequences;

namespace Comet.Reliability.Consequences
{
    public partial class AddConsequencesModal : ComponentBase
    {
        [Inject] AddConsequencesModalViewModel ViewModel { get; set; }
        [Parameter] public ModalDialogReference ModalDialogReference { get; set; }

        protected override void OnInitialized()
        {
            // InvokeAsync moves StateHasChanged onto the renderer's context, so the view model can
            // raise PropertyChanged from any thread or after an await.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
            // Subscribing first means any PropertyChanged raised while Init runs already
            // re-renders the dialog.
            ViewModel.Init(ModalDialogReference);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Visible is fixed at true, so the dialog shows for as long as this component is
            // rendered; dismissal goes through ViewModel.Close.
            builder.OpenComponent<SfDialog>(0);
            builder.AddComponentParameter(1, "Width", "800");
            builder.AddComponentParameter(2, "IsModal", true);
            builder.AddComponentParameter(3, "Visible", true);
            builder.AddComponentParameter(4, "AllowDragging", true);
            builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(dialog =>
            {
                dialog.OpenComponent<DialogTemplates>(6);
                dialog.AddComponentParameter(7, "Header", (RenderFragment)(header =>
                {
                    header.OpenElement(8, "p");
                    header.AddContent(9, ConsequencesResources.AddConsequence);
                    header.CloseElement();
                }));
                dialog.AddComponentParameter(10, "Content", (RenderFragment)BuildForm);
                dialog.CloseComponent();

                dialog.OpenComponent<DialogButtons>(11);
                dialog.AddComponentParameter(12, "ChildContent", (RenderFragment)(buttons =>
                {
                    buttons.OpenComponent<DialogButton>(13);
                    buttons.AddComponentParameter(14, "Content", CommonResources.Close);
                    // Both buttons are EventCallbacks bound to this component, so Blazor
                    // re-renders it after each click as well as on any PropertyChanged.
                    buttons.AddComponentParameter(15, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.Close));
                    buttons.CloseComponent();

                    buttons.OpenComponent<DialogButton>(16);
                    buttons.AddComponentParameter(17, "IsPrimary", true);
                    buttons.AddComponentParameter(18, "Content", CommonResources.Add);
                    buttons.AddComponentParameter(19, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.SaveConsequence()));
                    buttons.CloseComponent();
                }));
                dialog.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildForm(RenderTreeBuilder content)
        {
            content.OpenComponent<EditForm>(0);
            // EditForm takes either an EditContext or a Model; giving it the view model's
            // EditContext means field changes and validation messages are recorded on that shared
            // object.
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
                // ValueExpression gives the text box the field identity it reports to the
                // EditContext; the For expression below must name the same property so errors for
                // this input appear beside it.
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
