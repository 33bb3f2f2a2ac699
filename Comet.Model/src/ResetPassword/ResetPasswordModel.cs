/*
 * Request to set a new password for a reset record identified by Guid. Data annotations require
 * the password, cap it at 255 characters and check it against a pattern.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.ResetPassword
{
    public class ResetPasswordModel
    {
        public Guid UserPasswordResetId { get; set; }
   
        /// <summary>
        /// The pattern needs at least one letter, at least one digit, and eight or more characters,
        /// all letters, digits or the listed symbols. For example, "abcdefg1" passes and "abcdefgh"
        /// fails.
        /// </summary>
        [Required]
        [MaxLength(255)]
        [DataType(DataType.Password)]
        [RegularExpression(@"^(?=.*[A-Za-z])(?=.*\d)[A-Za-z\d!$%@#£€*?&]{8,}$", ErrorMessage = "Invalid new password, all passwords must be at least 8 characters long and contain one uppercase letter, one lowercase letter and at least one number")]
        public string Password { get; set; }
    }
}
