/*
 * Serves as the root of a ReleaseNotes XML document. Because the list uses XmlElement, each
 * ReleaseNote element sits directly under the root with no wrapper.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Comet.Model.Models.ReleaseNote
{
    [XmlRoot(ElementName = "ReleaseNotes")]
    [Serializable]
    public class ReleaseNotesModel
    {
        [XmlElement(ElementName = "ReleaseNote")]
        public List<ReleaseNoteModel> ReleaseNotes { get; set; } = new List<ReleaseNoteModel>();
    }
}
