/*
 * Holds an annotation string and a featured flag as one modal result.
 */
namespace Comet.ModalResults
{
    public class CometLiteLightboxModalResult
    {
        public string Annotation { get; set; }
        public bool Featured { get; set; }
    }
}
