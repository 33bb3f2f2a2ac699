namespace Comet.Model.Models.Interface;

/// <summary>
/// A barrier's text and its reference.
/// </summary>
public interface IBarrier
{
    string Barrier { get; set; }
    string Reference { get; set; }
}
