/*
 * Adds an id, creation time and the list of its scores to the editable scoring set fields.
 */
using System;
using System.Collections.Generic;

namespace Comet.Model.ScoringSet
{
    public class ScoringSetModel : ScoringSetUpdateModel
    {
        public Guid ScoringSetId { get; set; }
        public DateTime Created { get; set; }
        public List<ScoreModel> Scores { get; set; }
    }
}
