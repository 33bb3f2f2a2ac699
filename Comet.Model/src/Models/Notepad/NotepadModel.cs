/*
 * Captures one notepad entry: a required influence, a required code of at most four characters,
 * and optional evidence and questions of up to 255 characters.
 */
using Comet.Common.Enums;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.Notepad
{
    public class NotepadModel
    {
        [Required]
        public InfluenceEnum.Influence Influence { get; set; }

        [StringLength(255)]
        public string Evidence { get; set; }

        [StringLength(255)]
        public string Questions { get; set; }

        [Required]
        [StringLength(4)]
        public string Code { get; set; }
    }
}
