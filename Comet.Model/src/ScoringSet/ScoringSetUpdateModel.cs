/*
 * Holds a scoring set's required name and its type.
 */
using Comet.Model.Models.ScoringSet;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.ScoringSet
{
    public class ScoringSetUpdateModel
    {
        [Required]
        public string Name { get; set; }

        public ScoringSetType Type { get; set; }

        /// <summary>
        /// Uses the runtime type, so a ScoringSetModel named Default gives
        /// "ScoringSetModel:Default".
        /// </summary>
        public override string ToString()
        {
            return GetType().Name + ":" + Name;
        }
    }
}
