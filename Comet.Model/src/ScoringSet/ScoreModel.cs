/*
 * Adds a score id and its scoring set id to the editable score fields.
 */
using System;

namespace Comet.Model.ScoringSet
{
    public class ScoreModel : ScoreUpdateModel
    {
        public Guid ScoreId { get; set; }
        public Guid ScoringSetId { get; set; }
    }
}
