/*
 * Handles uploads from the Syncfusion uploader. A value change sets the busy flag and copies the
 * file into a multipart form body. The view model then passes that body to the callback given in
 * Init. Before an upload, files larger than the uploader's limit cancel it with an error toast.
 * Both the size check and the read limit use the uploader set by SetUploader, so that must be
 * called first.
 */
namespace Comet.Shared.Components.Uploader.CometUploader;

using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Syncfusion.Blazor.Inputs;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Comet.Common.Resources.ErrorLocalization;

public class CometUploaderViewModel : ViewModelBase
{
    private readonly IToastUiService toastUiService;
    private SfUploader uploader;
    private EventCallback<UploadFormEventArgs> onUpload;
    private bool uploadInProgress;

    public CometUploaderViewModel(IToastUiService toastUiService)
    {
        this.toastUiService = toastUiService;
    }

    public void Init(EventCallback<UploadFormEventArgs> onUpload)
    {
        this.onUpload = onUpload;
    }

    public void SetUploader(SfUploader uploader)
    {
        this.uploader = uploader;
    }

    public bool UploadInProgress
    {
        get => uploadInProgress;
        set => SetValue(ref uploadInProgress, value);
    }

    public Task OnValueChange(IBrowserFile file)
    {
        // The busy flag stays true until OnActionComplete runs or the size check cancels the
        // upload.
        UploadInProgress = true;
        return UploadFile(file);
    }

    public void OnActionComplete()
    {
        UploadInProgress = false;
    }

    public void BeforeUploadHandler(BeforeUploadEventArgs args)
    {
        // With a limit of 1000 bytes, one 1500-byte file cancels the whole batch, even if the
        // other files are small.
        if (args.FilesData.Any(f => f.Size > this.uploader.MaxFileSize))
        {
            toastUiService.ShowError(ErrorLocalization.FileSizeExceeded, ErrorLocalization.TheFileSizeTooLarge);
            args.Cancel = true;
            // A cancelled upload never completes normally, so the busy flag is cleared here.
            this.OnActionComplete();
        }
    }

    private async Task UploadFile(IBrowserFile file)
    {
        // need to copy file details, so we don't close its stream unexpected - IBrowserFile implementation at the end always calls Dispose() method, we
        // don't want that
        await using MemoryStream stream = new MemoryStream();
        // The uploader's MaxFileSize also caps how much this read will accept.
        await file.OpenReadStream((long)this.uploader.MaxFileSize).CopyToAsync(stream);

        MultipartFormDataContent content = new MultipartFormDataContent();
        ByteArrayContent stringContent = new ByteArrayContent(stream.ToArray());
        stringContent.Headers.ContentType =
            new MediaTypeHeaderValue(string.IsNullOrEmpty(file.ContentType) ? "application/octet-stream" : file.ContentType);
        string fileName = file.Name;

        // The form field is named "file" and keeps the original file name.
        content.Add(
            content: stringContent,
            name: "file",
            fileName: fileName);

        await onUpload.InvokeAsync(
            new UploadFormEventArgs
            {
                Content = content,
                FileName = fileName
            });
    }
}
