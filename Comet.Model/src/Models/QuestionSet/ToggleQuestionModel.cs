/*
 * A question with two labelled options. The copying constructor takes the shared fields from any
 * question model and forces Type to "TOG".
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.QuestionSet
{
    public class ToggleQuestionModel : QuestionModel
    {
        public ToggleQuestionModel() : base()
        {
        }

        public ToggleQuestionModel(QuestionModel questionModel) : base()
        {
            QuestionId = questionModel.QuestionId;
            Created = questionModel.Created;
            Updated = questionModel.Updated;
            Order = questionModel.Order;
            Type = "TOG";
            Description = questionModel.Description;
            Name = questionModel.Name;
            QuestionId = questionModel.QuestionId;
        }

        /// <summary>
        /// Both labels are required, but the copying constructor doesn't copy them. A converted
        /// question therefore fails validation until both labels are set.
        /// </summary>
        [Required]
        [Display(Name = "Option 1")]
        public string TrueLabel { get; set; }

        [Required]
        [Display(Name = "Option 2")]
        public string FalseLabel { get; set; }

        /// <summary>
        /// Answer stays null until someone chooses an option.
        /// </summary>
        public bool? Answer { get; set; }
    }
}
