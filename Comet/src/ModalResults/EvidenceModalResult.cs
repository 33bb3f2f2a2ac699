/*
 * Wraps a single evidence string returned as a modal result.
 */
namespace Comet.ModalResults
{
    public class EvidenceModalResult
    {
        public string Evidence { get; set; }
    }
}
