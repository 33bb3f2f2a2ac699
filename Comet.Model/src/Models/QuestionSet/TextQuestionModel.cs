/*
 * A question whose answer is free text. The copying constructor takes the shared fields from any
 * question model and forces Type to "TXT", which turns a generic question into this kind. Answer
 * stays null until someone answers.
 */
using System;

namespace Comet.Model.Models.QuestionSet
{
    public class TextQuestionModel : QuestionModel
    {
        public TextQuestionModel() : base()
        {
        }

        public TextQuestionModel(QuestionModel questionModel) : base()
        {
            QuestionId = questionModel.QuestionId;
            Created = questionModel.Created;
            Updated = questionModel.Updated;
            Order = questionModel.Order;
            Type = "TXT";
            Description = questionModel.Description;
            Name = questionModel.Name;
            QuestionId = questionModel.QuestionId;
        }

        public string Answer { get; set; }
    }
}
