/*
 * Editable extension info fields; the stage code is capped at three characters.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.ExtensionInfo
{
    public class ExtensionInfoUpdateModel
    {
        public Guid ExtensionId { get; set; }
        public string Name { get; set; }

        [StringLength(3)]
        public string Stage { get; set; }

        public int Order { get; set; }
    }
}
