/*
 * One flat node of a location tree. It links to its parent by id and carries flags for children,
 * checked state and archiving.
 */
namespace Comet.Model.Location
{
    public class LocationTreeModel
    {
        public Guid LocationId { get; set; }

        public Guid? ParentLocationId { get; set; }

        public string Name { get; set; }

        public bool HasChildren { get; set; }

        public bool IsChecked { get; set; }

        public bool IsArchived { get; set; }
    }
}
