/*
 * Wraps a single evidence description string.
 */
namespace Comet.Model.Evidence
{
    public class EvidenceModel
    {
        public string Description { get; set; }
    }
}
