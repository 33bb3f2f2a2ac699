/*
 * A single extension info section: identifiers, name, a stage code of at most three characters,
 * order and creation time.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.ExtensionInfo
{
    public class ExtensionInfoModel
    {
        public Guid ExtensionInfoId { get; set; }

        public Guid ExtensionId { get; set; }

        public string Name { get; set; }

        [StringLength(3)]
        public string Stage { get; set; }

        public int Order { get; set; }

        public DateTime Created { get; set; }
    }
}
