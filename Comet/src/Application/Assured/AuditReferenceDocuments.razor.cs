/*
 * Lists an audit's reference files, showing each file's name and type with one action. Files with
 * a hyperlink get a View button that opens the link; the rest get a Download button that fetches
 * the stored file. The list comes from the AuditReferenceFiles parameter, which is passed to the
 * view model once when the component initializes. Rows are drawn only after the view model reports
 * the files as loaded, and re-renders follow its PropertyChanged events.
 */
using Comet.Model.AuditReferenceFile;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;

namespace Comet.Application.Assured;

[Layout(typeof(MainLayout))]
public class AuditReferenceDocuments : ComponentBase
{
    [Inject] private AuditReferenceDocumentsViewModel ViewModel { get; set; }
    [Parameter]  public List<AuditReferenceFileModel> AuditReferenceFiles { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "investigation-documents");
        builder.AddMarkupContent(2, "<h1>Reference Files</h1>");

        if (ViewModel.AuditReferenceFilesLoaded)
        {
            foreach (var document in ViewModel.AuditReferenceFiles)
            {
                builder.OpenElement(3, "div");
                builder.AddAttribute(4, "class", "document-list-item");
                builder.OpenElement(5, "p");
                builder.AddContent(6, document.Name);
                builder.CloseElement();
                builder.OpenElement(7, "div");
                builder.OpenElement(8, "span");
                builder.AddContent(9, document.Type);
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenElement(10, "div");

                // A null, empty or whitespace-only hyperlink counts as absent, so a Hyperlink of "
                // " leads to a download by AuditReferenceFileId. The two branches use different
                // sequence numbers, so the diff never treats one button kind as the other.
                if (!string.IsNullOrWhiteSpace(document.Hyperlink))
                {
                    builder.OpenComponent<SfButton>(11);
                    builder.AddComponentParameter(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                        () => ViewModel.NavigateToLink(document.Hyperlink)));
                    builder.AddComponentParameter(13, "CssClass", "e-link document-action-btn");
                    builder.AddComponentParameter(14, "IconCss", "far fa-eye");
                    builder.AddComponentParameter(15, "ChildContent", (RenderFragment)(content => content.AddContent(0, "View")));
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<SfButton>(16);
                    builder.AddComponentParameter(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                        () => ViewModel.DownloadDocument(document.AuditReferenceFileId, document.Name, document.Type)));
                    builder.AddComponentParameter(18, "CssClass", "e-link document-action-btn");
                    builder.AddComponentParameter(19, "IconCss", "far fa-download");
                    builder.AddComponentParameter(20, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Download")));
                    builder.CloseComponent();
                }

                builder.CloseElement();
                builder.CloseElement();
            }
        }

        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        // InvokeAsync keeps the re-render on the renderer's context. The parameter is read only
        // here, so later values of AuditReferenceFiles are not passed to the view model.
        ViewModel.PropertyChanged += async (sender, e) => { await InvokeAsync(StateHasChanged); };
        ViewModel.Init(AuditReferenceFiles);
        base.OnInitialized();
    }
}
