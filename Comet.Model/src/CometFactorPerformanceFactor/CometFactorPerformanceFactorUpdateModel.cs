/*
 * Carries only the major flag for updating a factor link.
 */
namespace Comet.Model.CometFactorPerformanceFactor
{
    public class CometFactorPerformanceFactorUpdateModel
    {
        public bool IsMajor { get; set; }
    }
}
