/*
 * Location update fields plus the Guid that identifies a stored location.
 */
namespace Comet.Model.Location
{
    public class LocationModel : LocationUpdateModel
    {
        public Guid LocationId { get; set; }
    }
}
