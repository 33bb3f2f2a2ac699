/*
 * A question whose answer is a whole number. The copying constructor takes the shared fields from
 * any question model and forces Type to "NUM", which turns a generic question into this kind.
 * Answer stays null until someone answers.
 */
using System;

namespace Comet.Model.Models.QuestionSet
{
    public class NumberQuestionModel : QuestionModel
    {
        public NumberQuestionModel() : base()
        {
        }

        public NumberQuestionModel(QuestionModel questionModel) : base()
        {
            QuestionId = questionModel.QuestionId;
            Created = questionModel.Created;
            Updated = questionModel.Updated;
            Order = questionModel.Order;
            Type = "NUM";
            Description = questionModel.Description;
            Name = questionModel.Name;
            QuestionId = questionModel.QuestionId;
        }

        public int? Answer { get; set; }
    }
}
