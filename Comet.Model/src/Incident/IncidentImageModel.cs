/*
 * Pairs an image string with its annotation text.
 */
namespace Comet.Model.Incident;

public class IncidentImageModel
{
    public string Annotation { get; set; }
    public string Image { get; set; }
}
