/*
 * Serves as the abstract base for every question kind, serialized polymorphically by
 * System.Text.Json. Name and Description are required and capped at 255 characters, and Type holds
 * a three-letter code that each subclass's copying constructor sets.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Comet.Model.Models.QuestionSet
{
    /// <summary>
    /// System.Text.Json writes each derived type's integer discriminator (toggle 0, text 1, date 2,
    /// dropdown 3, number 4) into the JSON and uses it to choose the subclass on read. Renumbering
    /// them would misread JSON that is already stored.
    /// </summary>
    [JsonPolymorphic]
    [JsonDerivedType(typeof(ToggleQuestionModel), 0)]
    [JsonDerivedType(typeof(TextQuestionModel), 1)]
    [JsonDerivedType(typeof(DateQuestionModel), 2)]
    [JsonDerivedType(typeof(DropdownQuestionModel), 3)]
    [JsonDerivedType(typeof(NumberQuestionModel), 4)]
    public abstract class QuestionModel
    {
        public Guid QuestionId { get; set; }

        [Required]
        [StringLength(255)]
        [Display(Name = "Question")]
        public string Name { get; set; }

        [Required]
        [StringLength(255)]
        [Display(Name = "Guidance")]
        public string Description { get; set; }

        [Required]
        [StringLength(3)]
        public string Type { get; set; }

        public DateTime Created { get; set; }

        public DateTime Updated { get; set; }

        public int Order { get; set; }
    }
}
