/*
 * Renders an attachments panel for one finding: an uploader and, once the view model reports its
 * documents loaded, one row per document with Download and Delete buttons. The injected view model
 * holds all state; the component passes it FindingId and IsReadOnly through Init and forwards
 * uploads and button clicks to its methods. Any PropertyChanged from the view model triggers a
 * re-render, and disposing the component disposes the view model.
 */
using System;
using Comet.Shared;
using Comet.Shared.Components.Uploader;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using CometUploaderComponent = Comet.Shared.Components.Uploader.CometUploader.CometUploader;

namespace Comet.Application.Assured;

[Layout(typeof(MainLayout))]
public class FindingAttachments : ComponentBase, IDisposable
{
    [Parameter] public Guid FindingId { get; set; }

    [Parameter]
    public bool IsReadOnly { get; set; }

    [Inject] private FindingAttachmentsViewModel ViewModel { get; set; }

    /// <summary>
    /// Without this flag, a first render with FindingId Guid.Empty and IsReadOnly false would match
    /// the default tracked values and skip Init; the flag makes the first OnParametersSet always
    /// call it.
    /// </summary>
    private bool initialised;
    private Guid initialisedFindingId;
    private bool initialisedIsReadOnly;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "finding-documents");
        builder.AddMarkupContent(2, "<h1>Attachments</h1>");
        builder.OpenComponent<CometUploaderComponent>(3);
        // Reads the read-only flag from the view model, which receives it only in Init.
        builder.AddComponentParameter(4, "Enabled", !ViewModel.IsReadOnly);
        builder.AddComponentParameter(5, "OnUpload", EventCallback.Factory.Create<UploadFormEventArgs>(this, ViewModel.OnQuestionDocumentUpload));
        builder.CloseComponent();

        // Until documents are loaded, only the heading and uploader render.
        if (ViewModel.DocumentsLoaded)
        {
            // Every row reuses sequence numbers 6 to 21, so Blazor matches rows by their position
            // in the list.
            foreach (var document in ViewModel.Documents)
            {
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "document-list-item");
                builder.OpenElement(8, "p");
                builder.AddContent(9, document.Name);
                builder.CloseElement();
                builder.OpenElement(10, "div");

                builder.OpenComponent<SfButton>(11);
                // C# gives each foreach iteration its own document variable, so each lambda acts
                // on its own row's document.
                builder.AddComponentParameter(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                    () => ViewModel.DownloadDocument(document.AuditSectionQuestionFindingDocumentId, document.Name, document.Type)));
                builder.AddComponentParameter(13, "CssClass", "e-link document-action-btn");
                builder.AddComponentParameter(14, "IconCss", "far fa-download");
                builder.AddComponentParameter(15, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Download")));
                builder.CloseComponent();

                builder.OpenComponent<SfButton>(16);
                builder.AddComponentParameter(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                    () => ViewModel.DeleteDocument(document.AuditSectionQuestionFindingDocumentId)));
                // In read-only mode, delete drops the action class and is disabled; download stays
                // available.
                builder.AddComponentParameter(18, "CssClass", !ViewModel.IsReadOnly ? "e-link document-action-btn" : "e-link");
                builder.AddComponentParameter(19, "IconCss", "far fa-trash");
                builder.AddComponentParameter(20, "Disabled", ViewModel.IsReadOnly);
                builder.AddComponentParameter(21, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Delete")));
                builder.CloseComponent();

                builder.CloseElement();
                builder.CloseElement();
            }
        }

        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        // InvokeAsync runs StateHasChanged on the renderer's dispatcher, even when PropertyChanged
        // is raised from another thread or after an await.
        ViewModel.PropertyChanged += async (sender, e) => { await InvokeAsync(StateHasChanged); };
    }

    protected override void OnParametersSet()
    {
        // FindingId and IsReadOnly are passed to the view model again whenever either parameter
        // changes.
        if (initialised && FindingId == initialisedFindingId && IsReadOnly == initialisedIsReadOnly)
            return;
        initialised = true;
        initialisedFindingId = FindingId;
        initialisedIsReadOnly = IsReadOnly;
        ViewModel.Init(FindingId, IsReadOnly);
    }

    public void Dispose()
    {
        // The component disposes the view model when the component itself is disposed.
        ViewModel.Dispose();
    }

}
