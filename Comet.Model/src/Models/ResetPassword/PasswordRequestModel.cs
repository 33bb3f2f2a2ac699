using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.ResetPassword
{
	/// <summary>
	/// Request to start a password reset for the account with this email address.
	/// </summary>
	public class PasswordRequestModel
	{
		/// <summary>
		/// The email address of this user attached to their account
		/// </summary>
		[Required(ErrorMessage = "The Email Address is required.")]
		[EmailAddress(ErrorMessage = "This Email Address is not valid.")]
		public string EmailAddress { get; set; }
	}
}
