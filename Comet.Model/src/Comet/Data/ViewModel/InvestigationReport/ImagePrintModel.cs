/*
 * Pairs an image string with its annotation text for printing.
 */
namespace Comet.Data.ViewModel.InvestigationReport
{
    public class ImagePrintModel
    {
        public string Annotation { get; set; }
        public string Image { get; set; }
    }
}
