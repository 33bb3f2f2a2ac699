/*
 * A change record with a required category code and a required name, each capped at 255
 * characters.
 */
using Comet.Common.Constants;
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Change
{
    public class ChangeModel
    {
        [Key]
        public Guid ChangeId { get; set; }

        [Required]
        [StringLength(255)]
        public string Category { get; set; }

        /// <summary>
        /// Looks up readable text for the Category code through CategoryChangeTypeConstant on every
        /// read; nothing is stored.
        /// </summary>
        public string CategoryDescription
        {
            get
            {
                return CategoryChangeTypeConstant.GetDescription(Category);
            }
        }

        [Required]
        [StringLength(255)]
        public string Name { get; set; }
    }
}
