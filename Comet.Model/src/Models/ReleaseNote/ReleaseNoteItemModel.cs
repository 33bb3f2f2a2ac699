/*
 * One release-note item in XML: Type and WhatsNew are attributes, while Title and Description are
 * child elements. WhatsNew follows XML boolean rules, so "true" or "1" reads as true.
 */
using System;
using System.Xml.Serialization;

namespace Comet.Model.Models.ReleaseNote
{
    [Serializable]
    public class ReleaseNoteItemModel
    {
        [XmlAttribute(AttributeName = "Type")]
        public string Type { get; set; }

        [XmlElement(ElementName = "Title")]
        public string Title { get; set; }

        [XmlElement(ElementName = "Description")]
        public string Description { get; set; }

        [XmlAttribute(AttributeName = "WhatsNew")]
        public bool WhatsNew { get; set; }
    }
}
