/*
 * Describes a hazard whose Type holds one or more incident type codes separated by commas, and
 * derives a readable description and a code array from that value.
 */
using Comet.Common.Constants;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Hazard;

public class HazardModel
{
    [Key]
    public Guid HazardId { get; set; }

    [Required]
    [StringLength(30)]
    public string Type { get; set; }
    /// <summary>
    /// Splits Type on commas, maps each piece through IncidentTypeConstant.GetDescription and
    /// rejoins the results with ", ". Pieces are not trimmed, so "A, B" passes " B" on. A null Type
    /// yields null.
    /// </summary>
    public string? TypeDescription
    {
        get
        {
            if (Type != null)
            {
                var types = Type.Split(",");
                List<string> typesList = new List<string>();
                foreach (var t in types)
                {
                    typesList.Add(IncidentTypeConstant.GetDescription(t));
                }
                return string.Join(", ", typesList);
            }
            return null;
        }
    }

    [Required]
    [StringLength(255)]
    public string Name { get; set; }
    /// <summary>
    /// Unlike TypeDescription, this reads Type without a null check, so Type must be set first.
    /// </summary>
    public string[] IncidentTypes { get { return Type.Split(","); } }
}
