/*
 * One release in XML: Version and Date attributes, a Summary element, and an Items element that
 * wraps Item children. Date stays a string, so no parsing happens. Items starts empty, so a
 * release with no items deserializes to an empty list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Comet.Model.Models.ReleaseNote
{
    [Serializable]
    public class ReleaseNoteModel
    {
        [XmlAttribute(AttributeName = "Version")]
        public string Version { get; set; }

        [XmlAttribute(AttributeName = "Date")]
        public string Date { get; set; }

        [XmlElement(ElementName = "Summary")]
        public string Summary { get; set; }

        [XmlArray(ElementName = "Items")]
        [XmlArrayItem(ElementName = "Item")]
        public List<ReleaseNoteItemModel> Items { get; set; } = new List<ReleaseNoteItemModel>();
    }
}
