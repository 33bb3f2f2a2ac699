/*
 * A named data set of values for an incident type code, where set names and value names are each
 * capped at 255 characters with their own message.
 */
using System.ComponentModel.DataAnnotations;
using Comet.Common.Constants;

namespace Comet.Model.Models.DataSet;

public class DataSetModel
{
    public Guid DataSetId { get; set; }

    [Required]
    [StringLength(255, ErrorMessage = "The Data Set name cannot exceed 255 characters")]
    public string Name { get; set; }

    [Required]
    [StringLength(3)]
    public string IncidentType { get; set; }

    /// <summary>
    /// Described through DataSetCategoryConstant rather than IncidentTypeConstant as on the case
    /// models, so the code is read as a data set category.
    /// </summary>
    public string IncidentTypeDescription
    {
        get
        {
            return DataSetCategoryConstant.GetDescription(IncidentType);
        }
    }

    public List<DataSetValueModel>? DataSetValues { get; set; }
    public bool IsDeleted { get; set; }
}

public class DataSetValueModel
{
    public Guid DataSetValueId { get; set; }

    [Required]
    [StringLength(255, ErrorMessage = "The Data Set Value Name cannot exceed 255 characters")]
    public string Name { get; set; }
    /// <summary>
    /// Both the set and each value carry their own IsDeleted flag.
    /// </summary>
    public bool IsDeleted { get; set; }
    public Guid DataSetId { get; set; }
}
