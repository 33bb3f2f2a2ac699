/*
 * A question answered by picking from a data set. The copying constructor takes the shared fields
 * from any question model and forces Type to "DRO".
 */
using Comet.Common.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.QuestionSet
{
    public class DropdownQuestionModel : QuestionModel
    {
        public DropdownQuestionModel() : base()
        {
        }

        public DropdownQuestionModel(QuestionModel questionModel) : base()
        {
            QuestionId = questionModel.QuestionId;
            Created = questionModel.Created;
            Updated = questionModel.Updated;
            Order = questionModel.Order;
            Type = "DRO";
            Description = questionModel.Description;
            Name = questionModel.Name;
            QuestionId = questionModel.QuestionId;
        }

        /// <summary>
        /// Required alone never rejects a non-nullable Guid. The copying constructor doesn't set
        /// DataSetId, so a converted question starts with Guid.Empty here.
        /// </summary>
        [Required]
        [RequiresNonEmptyGuid]
        [Display(Name = "Data Set")]
        public Guid DataSetId { get; set; }

        /// <summary>
        /// Answer stays null until someone picks an option.
        /// </summary>
        public Guid? Answer { get; set; }
    }
}
