/*
 * One item within an extension info section: its details, order and creation time, plus answer
 * fields for a checked flag, a note identifier and note text.
 */
using System;

namespace Comet.Model.ExtensionInfoItem
{
    public class ExtensionInfoItemModel
    {
        public Guid ExtensionInfoItemId { get; set; }

        public Guid ExtensionInfoId { get; set; }

        public string Details { get; set; }

        public int Order { get; set; }

        public bool IsChecked { get; set; }

        public Guid? NoteId { get; set; }

        public string AnswerNotes { get; set; }

        public DateTime Created { get; set; }
    }
}
