/*
 * Editable item details and order within an extension info section.
 */
using System;

namespace Comet.Model.ExtensionInfoItem
{
    public class ExtensionInfoItemUpdateModel
    {
        public Guid ExtensionInfoId { get; set; }
        public string Details { get; set; }

        public int Order { get; set; }
    }
}
