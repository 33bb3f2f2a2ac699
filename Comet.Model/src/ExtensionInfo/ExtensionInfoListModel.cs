/*
 * An extension info section for listing: identifiers, name, a stage code of up to three
 * characters, order, creation time and its items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Comet.Model.ExtensionInfoItem;

namespace Comet.Model.ExtensionInfo
{
    public class ExtensionInfoListModel : IValidatableObject
    {
        public Guid ExtensionInfoId { get; set; }
        public Guid ExtensionId { get; set; }
        public string Name { get; set; }

        [StringLength(3)]
        public string Stage { get; set; }

        public int Order { get; set; }

        public DateTime Created { get; set; }

        public List<ExtensionInfoItemModel> ExtensionInfoItems { get; set; }

        /// <summary>
        /// The empty result leaves the StringLength check on Stage as the only rule.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }
    }
}
