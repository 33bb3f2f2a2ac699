/*
 * Renders the add/edit glossary term dialog as a modal Syncfusion dialog built directly in code,
 * and hands all data and actions to an injected GlossaryTermModalViewModel. Each time parameters
 * are set, the view model is initialised from the dialog reference and term id, and each
 * PropertyChanged it raises triggers a re-render. The render tree nests a dialog template, an edit
 * form with two text fields and their validation messages, a Closed handler, and Save and Cancel
 * buttons. Save runs the view model's SaveAsync, while Cancel and the dialog's own Closed event
 * both call the dialog reference's Close.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Comet.DialogSystem;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;

namespace Comet.Application.Administration.GlossaryTerms;

[Layout(typeof(MainLayout))]
public class GlossaryTermModal : Microsoft.AspNetCore.Components.ComponentBase
{
    protected override void OnInitialized()
    {
        // The handler is attached once, on first initialisation, and re-renders the dialog
        // whenever the view model raises PropertyChanged.
        this.ViewModel.PropertyChanged += async (sender, e) =>
        {
            // PropertyChanged may be raised outside the renderer's synchronization context, so
            // StateHasChanged is routed through InvokeAsync, which Blazor requires for renders
            // triggered from outside.
            await this.InvokeAsync(this.StateHasChanged);
        };
    }

    protected override async Task OnParametersSetAsync()
    {
        // Runs on every parameter update, not just the first, so a new GlossaryTermId
        // reinitialises the view model, reloads the term and replaces the EditContext.
        await this.ViewModel.InitAsync(this.ModalDialogReference, this.GlossaryTermId);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SfDialog>(0);
        builder.AddComponentParameter(1, "Width", "800");
        builder.AddComponentParameter(2, "IsModal", true);
        builder.AddComponentParameter(3, "Visible", true);
        builder.AddComponentParameter(4, "AllowPrerender", false);
        builder.AddComponentParameter(5, "AllowDragging", true);
        // Sequence numbers must stay constant for each call site so Blazor's diffing can match
        // frames between renders, so new entries need unused numbers.
        builder.AddAttribute(6, "ChildContent", (RenderFragment)this.BuildDialogContent);
        builder.CloseComponent();
    }

    [Microsoft.AspNetCore.Components.Parameter]
    public ModalDialogReference ModalDialogReference { get; set; }

    [Microsoft.AspNetCore.Components.Parameter]
    public Guid GlossaryTermId { get; set; }

    [Microsoft.AspNetCore.Components.Inject]
    private GlossaryTermModalViewModel ViewModel { get; set; }

    private void BuildDialogContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DialogTemplates>(7);
        // The header shows the view model's Title, which InitAsync sets to the add or edit
        // wording.
        builder.AddAttribute(8, "Header", (RenderFragment)(header => header.AddContent(9, this.ViewModel.Title)));
        builder.AddAttribute(10, "Content", (RenderFragment)this.BuildForm);
        builder.CloseComponent();

        builder.OpenComponent<DialogEvents>(42);
        // Closing the dialog through the dialog itself goes to the same Close that Cancel uses.
        builder.AddComponentParameter(43, "Closed", EventCallback.Factory.Create<CloseEventArgs>(this, this.ModalDialogReference.Close));
        builder.CloseComponent();

        builder.OpenComponent<DialogButtons>(45);
        builder.AddAttribute(46, "ChildContent", (RenderFragment)this.BuildDialogButtons);
        builder.CloseComponent();
    }

    private void BuildForm(RenderTreeBuilder builder)
    {
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "row");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "col-md-12");

        builder.OpenComponent<EditForm>(15);
        // The form binds to the view model's EditContext rather than a Model, so the validator and
        // messages below check whatever object InitAsync wrapped, which is GlossaryTerm.
        builder.AddComponentParameter(16, "EditContext", this.ViewModel.EditContext);
        // The EditContext that EditForm passes in is ignored, and the fields are built from the
        // view model directly.
        builder.AddAttribute(17, "ChildContent", (RenderFragment<EditContext>)(context => this.BuildFields));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildFields(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataAnnotationsValidator>(18);
        builder.CloseComponent();

        builder.AddMarkupContent(20, "<label>Term</label>");
        builder.OpenElement(21, "p");
        // Value and ValueChanged bind to the view model's Term, but the validation message points
        // at GlossaryTerm.Term, which only receives the edited text when SaveAsync copies it
        // across before validating.
        this.AddTextField(
            builder,
            22,
            this.ViewModel.Term,
            value => this.ViewModel.Term = value,
            () => this.ViewModel.Term,
            () => this.ViewModel.GlossaryTerm.Term);
        builder.CloseElement();

        builder.AddMarkupContent(31, "<label>Description</label>");
        builder.OpenElement(32, "p");
        this.AddTextField(
            builder,
            33,
            this.ViewModel.Description,
            value => this.ViewModel.Description = value,
            () => this.ViewModel.Description,
            () => this.ViewModel.GlossaryTerm.Description);
        builder.CloseElement();
    }

    /// <summary>
    /// Emits a text box and its validation message using numbers from sequence to sequence + 7, so
    /// Term at 22 takes 22 to 29 and Description at 33 takes 33 to 40, clear of the label and
    /// paragraph numbers around them.
    /// </summary>
    private void AddTextField(
        RenderTreeBuilder builder,
        int sequence,
        string value,
        Action<string> setValue,
        Expression<Func<string>> valueExpression,
        Expression<Func<string>> validationFor)
    {
        builder.OpenComponent<SfTextBox>(sequence);
        builder.AddComponentParameter(sequence + 1, "Multiline", false);
        builder.AddComponentParameter(sequence + 2, "Value", value);
        // ValueChanged writes each edit back through setValue, and ValueExpression identifies the
        // bound property for the form's field tracking.
        builder.AddComponentParameter(sequence + 3, "ValueChanged", EventCallback.Factory.Create(this, setValue));
        builder.AddComponentParameter(sequence + 4, "ValueExpression", valueExpression);
        builder.CloseComponent();

        builder.OpenComponent<ValidationMessage<string>>(sequence + 6);
        builder.AddComponentParameter(sequence + 7, "For", validationFor);
        builder.CloseComponent();
    }

    private void BuildDialogButtons(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DialogButton>(47);
        builder.AddComponentParameter(48, "IsPrimary", true);
        builder.AddComponentParameter(49, "Content", "Save");
        // The dialog stays open unless SaveAsync passes validation and the service returns a
        // non-null result.
        builder.AddComponentParameter(50, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, this.ViewModel.SaveAsync));
        builder.CloseComponent();

        builder.OpenComponent<DialogButton>(52);
        builder.AddComponentParameter(53, "Content", "Cancel");
        builder.AddComponentParameter(54, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, this.ModalDialogReference.Close));
        builder.CloseComponent();
    }
}
