/*
 * Shows the attachments panel for one question: an uploader whose uploads go to the view model,
 * then a row per document with Download and Delete buttons once the attachments have loaded. The
 * view model is loaded for QuestionId at initialization and then receives the Enabled parameter on
 * every parameter set. Rendering reads Enabled back from the view model rather than from the
 * parameter. Any PropertyChanged from the view model triggers a re-render.
 */
namespace Comet.Application.Assured;

using System;
using Shared;
using Comet.Shared.Components.Uploader;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using CometUploaderComponent = Comet.Shared.Components.Uploader.CometUploader.CometUploader;

[Layout(typeof(MainLayout))]
public class AuditQuestionAttachments : ComponentBase, IDisposable
{
    [Parameter] public Guid QuestionId { get; set; }

    [Parameter] public bool Enabled { get; set; }

    [Inject] private AuditQuestionAttachmentsViewModel ViewModel { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "finding-documents");
        builder.AddMarkupContent(2, "<h1>Attachments</h1>");
        builder.OpenComponent<CometUploaderComponent>(3);
        builder.AddComponentParameter(4, "Enabled", ViewModel.Enabled);
        builder.AddComponentParameter(5, "OnUpload", EventCallback.Factory.Create<UploadFormEventArgs>(this, ViewModel.OnAttachmentUpload));
        builder.CloseComponent();

        if (ViewModel.AttachmentsLoaded)
        {
            // Each iteration's document is a fresh variable, so every button's lambda passes the
            // view model its own row's id, name and type. Sequence numbers repeat per row, and
            // rows are matched by their position in the list.
            foreach (var document in ViewModel.Documents)
            {
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "document-list-item");
                builder.OpenElement(8, "p");
                builder.AddContent(9, document.Name);
                builder.CloseElement();
                builder.OpenElement(10, "div");

                builder.OpenComponent<SfButton>(11);
                builder.AddComponentParameter(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                    () => ViewModel.DownloadAttachment(document.AuditSectionQuestionAttachmentId, document.Name, document.Type)));
                builder.AddComponentParameter(13, "CssClass", "e-link document-action-btn");
                builder.AddComponentParameter(14, "IconCss", "far fa-download");
                builder.AddComponentParameter(15, "Content", "Download");
                builder.CloseComponent();

                builder.OpenComponent<SfButton>(16);
                builder.AddComponentParameter(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                    () => ViewModel.DeleteAttachment(document.AuditSectionQuestionAttachmentId)));
                // When the panel is not enabled, the Delete button is disabled and also loses the
                // document-action-btn class. Download stays usable either way.
                builder.AddComponentParameter(18, "CssClass", ViewModel.Enabled ? "e-link document-action-btn" : "e-link");
                builder.AddComponentParameter(19, "IconCss", "far fa-trash");
                builder.AddComponentParameter(20, "Content", "Delete");
                builder.AddComponentParameter(21, "Disabled", !ViewModel.Enabled);
                builder.CloseComponent();

                builder.CloseElement();
                builder.CloseElement();
            }
        }

        builder.CloseElement();
    }
    
    protected override async Task OnInitializedAsync()
    {
        // QuestionId is read only here, once per component instance, after the re-render handler
        // is attached.
        ViewModel.PropertyChanged += async (sender, e) => { await InvokeAsync(StateHasChanged); };
        await ViewModel.InitAsync(QuestionId);
    }

    protected override void OnParametersSet()
    {
        // Runs after initialization completes and again on each later parameter update, keeping
        // the view model's Enabled in step with the parent's value.
        ViewModel.SetParameters(Enabled);
    }
    
    public void Dispose()
    {
        ViewModel?.Dispose();
    }

}
