/*
 * Shows a modal dialog for entering a new score and sends every edit to an injected view model,
 * which holds the field values and the EditContext used for validation. OnInitialized first
 * subscribes a re-render to the view model's PropertyChanged and then passes the dialog reference
 * to Init. Both happen before the first render reads ViewModel.EditContext. The render tree is
 * built by hand: a dialog holding a header, a form whose inputs read and write view model
 * properties, and a button bar where Save calls ViewModel.AddScore and Close calls the dialog
 * reference.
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

namespace Comet.Application.Assured.Admin.ScoringSystem;

[Layout(typeof(MainLayout))]
public class ScoreAddModal : ComponentBase, IDisposable
{
    [Inject] ScoreAddModalViewModel ViewModel { get; set; }

    [Parameter]
    public Comet.DialogSystem.ModalDialogReference ModalDialogReference { get; set; }

    protected override void OnInitialized()
    {
        // PropertyChanged may be raised off the renderer's synchronization context, for example
        // after an await inside the view model, so InvokeAsync moves StateHasChanged onto it;
        // calling StateHasChanged directly from another thread would throw.
        ViewModel.PropertyChanged += async (sender, e) => { await InvokeAsync(StateHasChanged); };
        ViewModel.Init(ModalDialogReference);
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        // Disposes the injected view model together with this component, so the view model cannot
        // be reused once the dialog goes away.
        ViewModel.Dispose();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed per call site so Blazor's diff can match frames between
        // renders; they only need to stay constant and increasing within each builder, which is
        // why gaps are harmless.
        builder.OpenComponent<SfDialog>(0);
        builder.AddComponentParameter(1, "Width", "800");
        builder.AddComponentParameter(2, "IsModal", true);
        // Visible is hard-coded to true, so the dialog is on screen whenever this component is
        // rendered, and closing depends on whatever ModalDialogReference.Close does to remove it.
        builder.AddComponentParameter(3, "Visible", true);
        builder.AddComponentParameter(4, "AllowPrerender", false);
        builder.AddComponentParameter(5, "AllowDragging", true);
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)BuildDialogContent);
        builder.CloseComponent();
    }

    private void BuildDialogContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DialogTemplates>(7);
        builder.AddComponentParameter(8, "Header", (RenderFragment)(header => header.AddContent(9, "Add Score")));
        builder.AddComponentParameter(10, "Content", (RenderFragment)BuildScoreForm);
        builder.CloseComponent();

        // Sequence 58 keeps this component's frames apart from the numbers 7–10 that come before
        // it in the same builder.
        builder.OpenComponent<DialogButtons>(58);
        builder.AddComponentParameter(59, "ChildContent", (RenderFragment)BuildDialogButtons);
        builder.CloseComponent();
    }

    private void BuildScoreForm(RenderTreeBuilder builder)
    {
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "row");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "col-md-12");
        builder.OpenComponent<EditForm>(15);
        builder.AddComponentParameter(16, "EditContext", ViewModel.EditContext);
        // EditForm supplies the current EditContext to its child content, but the lambda ignores
        // it and returns BuildScoreFields as a RenderFragment, so the fields bind to the view
        // model directly.
        builder.AddComponentParameter(17, "ChildContent", (RenderFragment<EditContext>)(context => BuildScoreFields));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildScoreFields(RenderTreeBuilder builder)
    {
        // Validates the model inside ViewModel.EditContext using its data annotations, and the
        // ValidationMessage components below display the results.
        builder.OpenComponent<DataAnnotationsValidator>(18);
        builder.CloseComponent();

        builder.AddMarkupContent(20, "<label>Name</label>");
        builder.OpenElement(21, "p");
        builder.OpenComponent<SfTextBox>(22);
        builder.AddComponentParameter(23, "Multiline", false);
        builder.AddComponentParameter(24, "Value", ViewModel.ScoreName);
        // Passing this as the receiver makes Blazor re-render this component after the callback
        // runs, so the new value shows even when the view model raises no PropertyChanged.
        builder.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.ScoreName = value));
        // ValueExpression lets the input build a FieldIdentifier, so edits mark this field as
        // modified in the cascaded EditContext.
        builder.AddComponentParameter(26, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.ScoreName));
        builder.CloseComponent();
        builder.OpenComponent<ValidationMessage<string>>(28);
        // The field identifier here is built from the object ViewModel.Score and the member Name,
        // so it shows only messages recorded against that pair.
        builder.AddComponentParameter(29, "For", (Expression<Func<string>>)(() => ViewModel.Score.Name));
        builder.CloseComponent();
        builder.CloseElement();

        builder.AddMarkupContent(31, "<label>Definition</label>");
        builder.OpenElement(32, "p");
        builder.OpenComponent<SfTextBox>(33);
        builder.AddComponentParameter(34, "Multiline", false);
        builder.AddComponentParameter(35, "Value", ViewModel.ScoreDescription);
        builder.AddComponentParameter(36, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.ScoreDescription = value));
        builder.AddComponentParameter(37, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.ScoreDescription));
        builder.CloseComponent();
        builder.CloseElement();

        builder.AddMarkupContent(39, "<label>Colour</label>");
        builder.OpenElement(40, "p");
        builder.OpenComponent<SfColorPicker>(41);
        builder.AddComponentParameter(42, "Mode", ColorPickerMode.Palette);
        builder.AddComponentParameter(43, "ShowButtons", false);
        builder.AddComponentParameter(44, "Value", ViewModel.ScoreColour);
        builder.AddComponentParameter(45, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.ScoreColour = value));
        builder.AddComponentParameter(46, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.ScoreColour));
        builder.CloseComponent();
        builder.OpenComponent<ValidationMessage<string>>(48);
        builder.AddComponentParameter(49, "For", (Expression<Func<string>>)(() => ViewModel.Score.Colour));
        builder.CloseComponent();
        builder.CloseElement();

        builder.AddMarkupContent(51, "<label>Non-Conformance</label>");
        builder.OpenElement(52, "p");
        // CheckedExpression plays the same part for the checkbox that ValueExpression plays for
        // the text inputs.
        builder.OpenComponent<SfCheckBox<bool>>(53);
        builder.AddComponentParameter(54, "Checked", ViewModel.ScoreNonConformance);
        builder.AddComponentParameter(55, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => ViewModel.ScoreNonConformance = value));
        builder.AddComponentParameter(56, "CheckedExpression", (Expression<Func<bool>>)(() => ViewModel.ScoreNonConformance));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildDialogButtons(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DialogButton>(60);
        builder.AddComponentParameter(61, "Content", "Close");
        builder.AddComponentParameter(62, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ModalDialogReference.Close));
        builder.CloseComponent();

        builder.OpenComponent<DialogButton>(64);
        builder.AddComponentParameter(65, "IsPrimary", true);
        builder.AddComponentParameter(66, "Content", "Save");
        // Save is wired straight to ViewModel.AddScore. Whatever validation and closing happen on
        // save are handled there, not by EditForm submission.
        builder.AddComponentParameter(67, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.AddScore));
        builder.CloseComponent();
    }
}
