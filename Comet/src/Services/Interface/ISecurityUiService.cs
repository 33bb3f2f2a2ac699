/*
 * Declares a single call that sends a password reset request.
 */
using Comet.Model.Models.ResetPassword;

namespace Comet.Services.Interface;

public interface ISecurityUiService
{
    Task RequestPasswordResetAsync(PasswordRequestModel passwordRequestModel);
}
