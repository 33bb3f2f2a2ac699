/*
 * Renders a modal add-or-edit dialog for a barrier, with all state and actions held in an injected
 * BarrierModalViewModel. On initialization the component passes the Barrier parameter to the view
 * model and re-renders whenever the view model raises PropertyChanged. The dialog body is an
 * EditForm bound to the view model's EditContext, and its two text boxes write straight into
 * BarrierUpdateModel. The Close and Save buttons call the view model, which cancels or closes the
 * dialog through the ModalDialogReference it was given.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Comet.DialogSystem;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Forms;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;
using CommonResources = Comet.Resources.Common.Common;
using BarriersResources = Comet.Resources.InvestigateModule.Admin.Barriers.Barriers;

namespace Comet.Application.Investigation.Barrier;
[Layout(typeof(Shared.MainLayout))]
public class BarrierModal : ComponentBase
{
    [Inject] private BarrierModalViewModel ViewModel { get; set; }

    [Parameter] public ModalDialogReference ModalDialogReference { get; set; }

    [Parameter] public Comet.Model.Models.Barrier.BarrierDisplayModel Barrier { get; set; }

    protected override void OnInitialized()
    {
        // The handler is attached before Init, so property changes raised while Init seeds the
        // view model, such as IsEdit, also trigger a re-render. InvokeAsync routes StateHasChanged
        // through the renderer's dispatcher.
        ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
        // A null Barrier leaves the view model in add mode with empty fields, while a barrier with
        // a non-empty BarrierId switches it to edit mode.
        ViewModel.Init(ModalDialogReference, this.Barrier);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SfDialog>(0);
        builder.AddComponentParameter(1, "IsModal", true);
        builder.AddComponentParameter(2, "Visible", true);
        builder.AddComponentParameter(3, "Width", "30em");
        builder.AddComponentParameter(4, "AllowPrerender", false);
        // With no close icon and Escape disabled, the user can leave the dialog only through the
        // Close or Save buttons built in BuildButtons.
        builder.AddComponentParameter(5, "ShowCloseIcon", false);
        builder.AddComponentParameter(6, "CloseOnEscape", false);
        builder.AddComponentParameter(7, "AllowDragging", true);
        // Sequence numbers restart at 0 inside each nested RenderFragment because each fragment
        // builds its own frame sequence. They must stay fixed per source position so that diffing
        // can match frames across renders.
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(dialogBuilder =>
        {
            dialogBuilder.OpenComponent<DialogTemplates>(0);
            dialogBuilder.AddAttribute(1, "Header", (RenderFragment)BuildHeader);
            dialogBuilder.AddAttribute(2, "Content", (RenderFragment)BuildContent);
            dialogBuilder.CloseComponent();
            dialogBuilder.OpenComponent<DialogButtons>(3);
            dialogBuilder.AddAttribute(4, "ChildContent", (RenderFragment)BuildButtons);
            dialogBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildHeader(RenderTreeBuilder builder)
    {
        // The header reads as the Edit or Add text followed by the barrier label, chosen from
        // IsEdit, which Init has set before the first render.
        builder.AddContent(0, ViewModel.IsEdit ? CommonResources.Edit : CommonResources.Add);
        builder.AddContent(1, " ");
        builder.AddContent(2, BarriersResources.Barrier);
    }

    private void BuildContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.OpenComponent<EditForm>(1);
        // Passing the view model's EditContext instead of a Model means SaveBarrier's
        // EditContext.Validate and the messages shown here share one validation state.
        builder.AddComponentParameter(2, "EditContext", ViewModel.EditContext);
        builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
        {
            // Attaches the data-annotation rules of BarrierUpdateModel to the EditContext. Without
            // it, EditContext.Validate in SaveBarrier would accept any input.
            formBuilder.OpenComponent<DataAnnotationsValidator>(0);
            formBuilder.CloseComponent();

            formBuilder.OpenElement(1, "p");
            formBuilder.AddAttribute(2, "class", "barrier-input");
            formBuilder.OpenComponent<SfTextBox>(3);
            formBuilder.AddComponentParameter(4, "Placeholder", BarriersResources.Barrier + "*");
            formBuilder.AddComponentParameter(5, "FloatLabelType", FloatLabelType.Always);
            formBuilder.AddComponentParameter(6, "Value", ViewModel.BarrierUpdateModel.Name);
            formBuilder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.BarrierUpdateModel.Name = value));
            // ValueExpression lets the text box name the Name field to the EditContext, so edits
            // are tracked and validated under the same field that the ValidationMessage below
            // reports.
            formBuilder.AddComponentParameter(8, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.BarrierUpdateModel.Name));
            formBuilder.CloseComponent();
            formBuilder.OpenComponent<ValidationMessage<string>>(9);
            formBuilder.AddComponentParameter(10, "For", (Expression<Func<string>>)(() => ViewModel.BarrierUpdateModel.Name));
            formBuilder.CloseComponent();
            formBuilder.CloseElement();

            formBuilder.OpenElement(11, "p");
            formBuilder.AddAttribute(12, "class", "barrier-input");
            formBuilder.OpenComponent<SfTextBox>(13);
            formBuilder.AddComponentParameter(14, "Placeholder", BarriersResources.Category + "*");
            formBuilder.AddComponentParameter(15, "FloatLabelType", FloatLabelType.Always);
            formBuilder.AddComponentParameter(16, "Value", ViewModel.BarrierUpdateModel.Reference);
            formBuilder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.BarrierUpdateModel.Reference = value));
            formBuilder.AddComponentParameter(18, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.BarrierUpdateModel.Reference));
            formBuilder.CloseComponent();
            formBuilder.OpenComponent<ValidationMessage<string>>(19);
            formBuilder.AddComponentParameter(20, "For", (Expression<Func<string>>)(() => ViewModel.BarrierUpdateModel.Reference));
            formBuilder.CloseComponent();
            formBuilder.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildButtons(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DialogButton>(0);
        builder.AddComponentParameter(1, "Content", CommonResources.Close);
        // Close cancels the dialog through the view model without validating or saving.
        builder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, new System.Action(ViewModel.CloseModal)));
        builder.AddComponentParameter(3, "CssClass", "e-outline hf-outline-btn");
        builder.CloseComponent();

        builder.OpenComponent<DialogButton>(4);
        builder.AddComponentParameter(5, "Content", CommonResources.Save);
        // SaveBarrier closes the dialog only after validation passes and the create or update call
        // completes; otherwise the dialog stays open with its validation messages.
        builder.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(ViewModel.SaveBarrier)));
        builder.AddComponentParameter(7, "CssClass", "e-primary my-3");
        builder.CloseComponent();
    }
}
