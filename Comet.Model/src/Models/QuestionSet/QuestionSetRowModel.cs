/*
 * A flattened row for listing question sets. It holds categories as strings rather than Guids, and
 * a question count in place of the questions.
 */
using System;
using System.Collections.Generic;

namespace Comet.Model.Models.QuestionSet
{
    public class QuestionSetRowModel
    {
        public Guid QuestionSetId { get; set; }

        public string Name { get; set; }

        public bool IsActive { get; set; }

        public List<string> QuestionSetReportTypes { get; set; }

        public List<string> QuestionSetIncidentTypes { get; set; }

        public List<string> Categories { get; set; }

        public int QuestionCount { get; set; }
    }
}
