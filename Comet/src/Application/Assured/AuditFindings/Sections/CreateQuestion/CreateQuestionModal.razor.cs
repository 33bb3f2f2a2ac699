/*
 * Modal dialog for adding a question to an audit section. On initialisation it re-renders on every
 * view model PropertyChanged and passes the dialog reference and both ids to Init. Init must run
 * before the first render, because the form reads ViewModel.EditContext and CreateModel. The
 * dialog shows a header and an EditForm with three multiline text boxes bound two-way to
 * CreateModel, each with its own validation message. Cancel closes the dialog reference and Save
 * calls SaveChanges.
 */
namespace Comet.Application.Assured.AuditFindings.Sections.CreateQuestion;

using System.Linq.Expressions;
using Comet.DialogSystem;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;

[Layout(typeof(MainLayout))]
public class CreateQuestionModal: ComponentBase
{
    [Inject]
    private ICreateQuestionModalViewModel ViewModel { get; set; } = null!;
  
    [Parameter]
    public ModalDialogReference ModalDialogReference { get; set; } = null!;
    
    [Parameter]
    public Guid AuditId { get; set; }

    [Parameter]
    public Guid AuditSectionId { get; set; }

    protected override void OnInitialized()
    {
        // Each property change re-renders through InvokeAsync, so StateHasChanged runs on the
        // renderer's context.
        ViewModel.PropertyChanged += async (sender, e) => await this.InvokeAsync(this.StateHasChanged);
        ViewModel.Init(ModalDialogReference, AuditId, AuditSectionId);
        base.OnInitialized();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.OpenComponent<SfDialog>(1);
        // Visible is fixed at true, so the dialog shows for as long as this component is rendered;
        // Cancel closes it through ModalDialogReference.
        builder.AddComponentParameter(2, "Visible", true);
        builder.AddComponentParameter(3, "IsModal", true);
        builder.AddComponentParameter(4, "Width", "800");
        builder.AddComponentParameter(5, "AllowPrerender", false);
        builder.AddComponentParameter(6, "AllowDragging", true);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(dialogBuilder =>
        {
            dialogBuilder.OpenComponent<DialogTemplates>(8);
            dialogBuilder.AddAttribute(9, "Header", (RenderFragment)(headerBuilder => headerBuilder.AddContent(10, "Add Question")));
            dialogBuilder.AddAttribute(11, "Content", (RenderFragment)BuildQuestionForm);
            dialogBuilder.CloseComponent();
            dialogBuilder.OpenComponent<DialogButtons>(12);
            dialogBuilder.AddAttribute(13, "ChildContent", (RenderFragment)BuildDialogButtons);
            dialogBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildQuestionForm(RenderTreeBuilder builder)
    {
        builder.OpenComponent<EditForm>(0);
        builder.AddComponentParameter(1, "EditContext", ViewModel.EditContext);
        // EditForm's ChildContent is templated on EditContext. The context argument goes unused
        // because the fields read ViewModel directly.
        builder.AddAttribute(2, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
        {
            // Validates the EditContext's model against its data-annotation attributes and feeds
            // the ValidationMessage under each field.
            formBuilder.OpenComponent<DataAnnotationsValidator>(3);
            formBuilder.CloseComponent();
            // Sequence numbers 4, 5 and 6 keep the three fields distinct when the render tree is
            // diffed.
            formBuilder.AddContent(4, BuildTextField(
                "Name*",
                ViewModel.CreateModel.Name,
                value => ViewModel.CreateModel.Name = value,
                () => ViewModel.CreateModel.Name));
            formBuilder.AddContent(5, BuildTextField(
                "Question*",
                ViewModel.CreateModel.Question,
                value => ViewModel.CreateModel.Question = value,
                () => ViewModel.CreateModel.Question));
            formBuilder.AddContent(6, BuildTextField(
                "Example of Compliance / Best Practice*",
                ViewModel.CreateModel.Compliance,
                value => ViewModel.CreateModel.Compliance = value,
                () => ViewModel.CreateModel.Compliance));
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Value, ValueChanged and ValueExpression together give the same two-way binding as
    /// bind-Value. The expression, such as () =&gt; ViewModel.CreateModel.Name, names the
    /// CreateModel object and its Name property. That pair is the field EditContext and
    /// ValidationMessage use to match messages, so the expression must be a plain member access.
    /// </summary>
    private RenderFragment BuildTextField(string placeholder, string value, Action<string> setValue, Expression<Func<string>> valueExpression) => builder =>
    {
        builder.OpenElement(0, "p");
        builder.OpenComponent<SfTextBox>(1);
        builder.AddComponentParameter(2, "Placeholder", placeholder);
        builder.AddComponentParameter(3, "Multiline", true);
        builder.AddComponentParameter(4, "FloatLabelType", FloatLabelType.Always);
        builder.AddComponentParameter(5, "Value", value);
        // Creating the callback with this as receiver re-renders the modal after the setter runs,
        // so the text box shows the stored value.
        builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
        builder.AddComponentParameter(7, "ValueExpression", valueExpression);
        builder.CloseComponent();
        builder.OpenComponent<ValidationMessage<string>>(8);
        builder.AddComponentParameter(9, "For", valueExpression);
        builder.CloseComponent();
        builder.CloseElement();
    };

    private void BuildDialogButtons(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DialogButton>(0);
        builder.AddComponentParameter(1, "Content", "Cancel");
        // Cancel closes the dialog without calling the view model, so nothing is saved.
        builder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(ModalDialogReference.Close)));
        builder.CloseComponent();
        builder.OpenComponent<DialogButton>(3);
        builder.AddComponentParameter(4, "IsPrimary", true);
        builder.AddComponentParameter(5, "Content", "Save");
        // Save is awaited through the EventCallback; the component itself neither validates nor
        // closes the dialog here.
        builder.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(ViewModel.SaveChanges)));
        builder.CloseComponent();
    }
}
