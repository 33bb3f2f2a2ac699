/*
 * Carries a built multipart upload body and its file name.
 */
namespace Comet.Shared.Components.Uploader;

using System.Net.Http;

public class UploadFormEventArgs
{
    public MultipartFormDataContent Content { get; init; }

    public string FileName { get; init; }
}
