namespace Comet.Common.Constants
{
    /// <summary>
    /// The file endings (lower case) of the documents that count as images; the image types among the client's
    /// allowed upload extensions.
    /// </summary>
    public static class ImageConstant
    {
        public static readonly string[] ImageTypes = { ".bmp", ".gif", ".jpeg", ".jpg", ".png" };
    }
}
