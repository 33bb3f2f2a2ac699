/*
 * Blazor wrapper around a Syncfusion uploader. It passes the OnUpload callback to its view model
 * at start and hands over the uploader reference after the first render.
 */
namespace Comet.Shared.Components.Uploader.CometUploader;

using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Inputs;

public partial class CometUploader
{
    private SfUploader uploader;

    [Inject]
    private CometUploaderViewModel ViewModel { get; set; }

    [Parameter]
    public EventCallback<UploadFormEventArgs> OnUpload { get; set; }

    /// <summary>
    /// A comma-separated list of allowed file extensions that the parent can override.
    /// </summary>
    [Parameter] public string AllowedExtensions { get; set; } =
        ".bmp, .gif, .jpeg, .jpg, .tex, .xls, .xlsx, " +
        ".doc, .docx, .odt, .txt, .pdf, .png, .pptx, .ppt, .rtf, .avi, .mov, .mpg, .mpeg, .mp4, .wmv, .flv, .f4v, .mp3, .wma, .wav, .acc, .m4a, .flac";

    [Parameter]
    public bool Enabled { get; set; } = true;

    protected override void OnInitialized()
    {
        // This captures the OnUpload value present at start; later parameter changes do not reach
        // the view model.
        ViewModel.Init(OnUpload);
    }

    protected override void OnAfterRender(bool firstRender)
    {
        // The uploader reference is only filled in after the component renders, so it cannot be
        // passed during OnInitialized.
        if (firstRender)
            ViewModel.SetUploader(uploader);
    }
}
