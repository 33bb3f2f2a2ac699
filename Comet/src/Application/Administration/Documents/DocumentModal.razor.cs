/*
 * Renders a modal dialog for editing a document, building the render tree in code instead of
 * markup. On initialization it subscribes to the injected view model's property changes so the
 * dialog re-renders on each one, then passes the dialog reference and document id to the view
 * model to load. The tree nests a header bound to the view model's title, an edit form whose
 * fields two-way bind to view model properties, and Cancel and Save buttons. Closing by the
 * dialog's own close event or by Cancel calls the reference's Close, while Save and uploads go to
 * the view model.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Comet.DialogSystem;
using Comet.Shared;
using Comet.Shared.Components.Uploader;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;
using CometUploaderComponent = Comet.Shared.Components.Uploader.CometUploader.CometUploader;

namespace Comet.Application.Administration.Documents;

[Layout(typeof(MainLayout))]
public class DocumentModal : ComponentBase
{
    [Parameter] public ModalDialogReference ModalDialogReference { get; set; }
    [Parameter] public Guid DocumentId { get; set; }
    [Inject] private DocumentModalViewModel ViewModel { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Subscribing before InitAsync means changes raised while loading already trigger a
        // re-render; InvokeAsync moves StateHasChanged onto the renderer's synchronization
        // context, which it requires when the event fires outside it.
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };

        await ViewModel.InitAsync(ModalDialogReference, DocumentId);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are constant per call site so the diff can match frames across renders;
        // each fragment method gets its own builder, which is why numbering restarts at 0 in every
        // method below.
        builder.OpenComponent<SfDialog>(0);
        builder.AddComponentParameter(1, "Width", "800");
        builder.AddComponentParameter(2, "IsModal", true);
        builder.AddComponentParameter(3, "AllowDragging", true);
        // The method group is cast to RenderFragment so the dialog invokes it to render its
        // children.
        builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildDialogContent);
        builder.CloseComponent();
    }

    private void BuildDialogContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DialogTemplates>(0);
        builder.AddAttribute(1, "Header", (RenderFragment)(header => header.AddContent(0, ViewModel.Title)));
        builder.AddAttribute(2, "Content", (RenderFragment)BuildForm);
        builder.CloseComponent();

        builder.OpenComponent<DialogEvents>(3);
        // The Action cast selects the parameterless Close, so the CloseEventArgs are discarded.
        builder.AddComponentParameter(4, "Closed", EventCallback.Factory.Create<CloseEventArgs>(this, (Action)ModalDialogReference.Close));
        builder.CloseComponent();

        builder.OpenComponent<DialogButtons>(5);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)BuildButtons);
        builder.CloseComponent();
    }

    private void BuildForm(RenderTreeBuilder builder)
    {
        builder.OpenComponent<EditForm>(0);
        builder.AddComponentParameter(1, "EditContext", ViewModel.EditContext);
        // The lambda ignores the form's EditContext argument and returns BuildFormFields as the
        // fragment, since the fields read state from the view model directly.
        builder.AddAttribute(2, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormFields));
        builder.CloseComponent();
    }

    private void BuildFormFields(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();

        builder.OpenElement(1, "p");
        builder.OpenComponent<SfTextBox>(2);
        builder.AddComponentParameter(3, "FloatLabelType", FloatLabelType.Always);
        builder.AddComponentParameter(4, "Placeholder", "Name");
        // Value, ValueChanged and ValueExpression together form the two-way binding that
        // @bind-Value would generate; the expression tells the input which field it edits for
        // validation.
        builder.AddComponentParameter(5, "Value", ViewModel.Name);
        builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.Name = value));
        builder.AddComponentParameter(7, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.Name));
        builder.CloseComponent();
        builder.OpenComponent<ValidationMessage<string>>(8);
        // The message lists errors the edit context holds for Document.Name, the field
        // DataAnnotationsValidator reports on, rather than for the view model's Name.
        builder.AddComponentParameter(9, "For", (Expression<Func<string>>)(() => ViewModel.Document.Name));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(10, "p");
        builder.OpenComponent<SfTextBox>(11);
        builder.AddComponentParameter(12, "Multiline", true);
        builder.AddComponentParameter(13, "FloatLabelType", FloatLabelType.Always);
        builder.AddComponentParameter(14, "Placeholder", "Description");
        builder.AddComponentParameter(15, "Value", ViewModel.Description);
        builder.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.Description = value));
        builder.AddComponentParameter(17, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.Description));
        builder.CloseComponent();
        builder.OpenComponent<ValidationMessage<string>>(18);
        builder.AddComponentParameter(19, "For", (Expression<Func<string>>)(() => ViewModel.Document.Description));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(20, "p");
        // The same binding triple as the text boxes, using the Checked parameter names of the
        // check box.
        builder.OpenComponent<SfCheckBox<bool>>(21);
        builder.AddComponentParameter(22, "Label", "Assured Document");
        builder.AddComponentParameter(23, "Checked", ViewModel.AssuredDocument);
        builder.AddComponentParameter(24, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => ViewModel.AssuredDocument = value));
        builder.AddComponentParameter(25, "CheckedExpression", (Expression<Func<bool>>)(() => ViewModel.AssuredDocument));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(26, "p");
        // Static label markup is emitted as raw HTML with no component behind it.
        builder.AddMarkupContent(27, "<label>Thumbnail</label>");
        builder.OpenComponent<CometUploaderComponent>(28);
        // Upload events go straight to the view model; creating the callback with this as receiver
        // re-renders the dialog after the handler finishes.
        builder.AddComponentParameter(29, "OnUpload", EventCallback.Factory.Create<UploadFormEventArgs>(this, ViewModel.OnFileUploadAsync));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildButtons(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DialogButton>(0);
        builder.AddComponentParameter(1, "Content", "Cancel");
        // Cancel only closes the dialog reference; nothing is passed to the view model, so unsaved
        // edits are not saved.
        builder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, (Action)ModalDialogReference.Close));
        builder.CloseComponent();

        builder.OpenComponent<DialogButton>(3);
        builder.AddComponentParameter(4, "IsPrimary", true);
        builder.AddComponentParameter(5, "Content", "Save");
        // Save awaits the view model's SaveAsync, and the component re-renders once it completes.
        builder.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.SaveAsync));
        builder.CloseComponent();
    }
}
