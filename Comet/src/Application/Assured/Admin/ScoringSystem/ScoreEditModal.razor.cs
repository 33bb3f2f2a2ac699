/*
 * Shows a modal dialog for changing an existing score. It has the same fields and layout as the
 * add dialog, but Save calls ViewModel.UpdateScore. ScoreId and the dialog reference arrive as
 * parameters. OnInitializedAsync subscribes a re-render to the view model's PropertyChanged and
 * then awaits InitAsync with both values. OnParametersSetAsync then calls SetState on every
 * parameter pass. Blazor awaits OnInitializedAsync before it calls OnParametersSetAsync, so
 * SetState never runs ahead of InitAsync. A render can still happen while InitAsync is pending,
 * and that render already reads ViewModel.EditContext.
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

namespace Comet.Application.Assured.Admin.ScoringSystem;

[Layout(typeof(MainLayout))]
public class ScoreEditModal : ComponentBase, IDisposable
{
    [Parameter] public Comet.DialogSystem.ModalDialogReference ModalDialogReference { get; set; }
    [Inject] ScoreEditModalViewModel ViewModel { get; set; }

    /// <summary>
    /// Passed once to InitAsync during initialization; if a parent later supplies a different
    /// ScoreId, only SetState runs again.
    /// </summary>
    [Parameter] public Guid ScoreId { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Subscribed before InitAsync so that property changes raised while the score loads
        // trigger a re-render; InvokeAsync moves StateHasChanged onto the renderer's context.
        ViewModel.PropertyChanged += async (sender, e) => { await InvokeAsync(StateHasChanged); };
        await ViewModel.InitAsync(ModalDialogReference, ScoreId);
    }

    protected override async Task OnParametersSetAsync()
    {
        // Runs after the first initialization completes and again whenever the parent re-renders
        // this component with parameters, so SetState can be called more than once per dialog.
        await ViewModel.SetState();
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        // Disposes the injected view model along with this component, so the view model is not
        // reused after the dialog closes.
        ViewModel.Dispose();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The sequence numbers mirror those of the add dialog. They must stay constant per call
        // site for Blazor's diff to match frames between renders.
        builder.OpenComponent<SfDialog>(0);
        builder.AddComponentParameter(1, "Width", "800");
        builder.AddComponentParameter(2, "IsModal", true);
        builder.AddComponentParameter(3, "Visible", true);
        builder.AddComponentParameter(4, "AllowPrerender", false);
        builder.AddComponentParameter(5, "AllowDragging", true);
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)BuildDialogContent);
        builder.CloseComponent();
    }

    private void BuildDialogContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DialogTemplates>(7);
        builder.AddComponentParameter(8, "Header", (RenderFragment)(header => header.AddContent(9, "Edit Score")));
        builder.AddComponentParameter(10, "Content", (RenderFragment)BuildScoreForm);
        builder.CloseComponent();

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
        // EditForm accepts either Model or EditContext; here it uses the view model's EditContext,
        // which must already exist when this render runs.
        builder.AddComponentParameter(16, "EditContext", ViewModel.EditContext);
        // The EditContext that EditForm passes in is ignored. BuildScoreFields reads the view
        // model itself.
        builder.AddComponentParameter(17, "ChildContent", (RenderFragment<EditContext>)(context => BuildScoreFields));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildScoreFields(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataAnnotationsValidator>(18);
        builder.CloseComponent();

        builder.AddMarkupContent(20, "<label>Name</label>");
        builder.OpenElement(21, "p");
        builder.OpenComponent<SfTextBox>(22);
        builder.AddComponentParameter(23, "Multiline", false);
        builder.AddComponentParameter(24, "Value", ViewModel.ScoreName);
        // With this as the receiver, Blazor re-renders this component after the value is stored,
        // even if the view model raises no PropertyChanged.
        builder.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.ScoreName = value));
        builder.AddComponentParameter(26, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.ScoreName));
        builder.CloseComponent();
        builder.OpenComponent<ValidationMessage<string>>(28);
        // The message follows the field identifier made of ViewModel.Score and Name, not the
        // ScoreName property the text box edits, so it appears only for errors recorded on
        // Score.Name.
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
        // Palette mode with ShowButtons false lets a pick go straight to ValueChanged without an
        // apply step.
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
        // Close only calls the dialog reference; edits held in the view model are not saved.
        builder.AddComponentParameter(62, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ModalDialogReference.Close));
        builder.CloseComponent();

        builder.OpenComponent<DialogButton>(64);
        builder.AddComponentParameter(65, "IsPrimary", true);
        builder.AddComponentParameter(66, "Content", "Save");
        // Save is wired directly to ViewModel.UpdateScore, so saving does not go through
        // EditForm's submit handling.
        builder.AddComponentParameter(67, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.UpdateScore));
        builder.CloseComponent();
    }
}
