/*
 * Login credentials: both fields are required and the email must pass EmailAddress format
 * validation.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Auth
{
    public class AuthModel
    {
        [Required]
        [EmailAddress]
        [Display(Name = "Email Address")]
        public string EmailAddress { get; set; }

        [Required]
        public string Password { get; set; }
    }
}
