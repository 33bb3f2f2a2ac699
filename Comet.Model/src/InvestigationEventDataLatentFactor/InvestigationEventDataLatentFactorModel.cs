namespace Comet.Model.InvestigationEventDataLatentFactor;

/// <summary>
/// One flag per latent factor category for a single event data item; all five flags are required,
/// so a caller must state false explicitly rather than omit a category.
/// </summary>
public class InvestigationEventDataLatentFactorModel
{
    /// <summary>
    /// Gets or sets the InvestigationEventDataId.
    /// </summary>
    public required Guid InvestigationEventDataId { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether IsCommunication.
    /// </summary>
    public required bool IsCommunication { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether IsOperating.
    /// </summary>
    public required bool IsOperating { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether IsManagement.
    /// </summary>
    public required bool IsManagement { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether IsEquipment.
    /// </summary>
    public required bool IsEquipment { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether IsTraining.
    /// </summary>
    public required bool IsTraining { get; set; }
}
