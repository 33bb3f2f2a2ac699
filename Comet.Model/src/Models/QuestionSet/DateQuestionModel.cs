/*
 * A question whose answer is a date. The copying constructor takes the shared fields from any
 * question model and forces Type to "DAT", which turns a generic question into this kind. Answer
 * stays null until someone answers.
 */
using System;

namespace Comet.Model.Models.QuestionSet
{
    public class DateQuestionModel : QuestionModel
    {
        public DateQuestionModel() : base()
        {
        }

        public DateQuestionModel(QuestionModel questionModel) : base()
        {
            QuestionId = questionModel.QuestionId;
            Created = questionModel.Created;
            Updated = questionModel.Updated;
            Order = questionModel.Order;
            Type = "DAT";
            Description = questionModel.Description;
            Name = questionModel.Name;
            QuestionId = questionModel.QuestionId;
        }

        public DateTime? Answer { get; set; }
    }
}
