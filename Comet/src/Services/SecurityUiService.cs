/*
 * Forwards a password reset request to the user REST service, sending only the email address taken
 * from the request model.
 */
using Comet.Model.Models.ResetPassword;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Services;

/// <inheritdoc />
public class SecurityUiService : ISecurityUiService, IUiService
{
  private readonly IUserRestService userRestService;

  /// <inheritdoc />
  public SecurityUiService(IUserRestService userRestService)
  {
    this.userRestService = userRestService;
  }

  /// <inheritdoc />
  public async Task RequestPasswordResetAsync(PasswordRequestModel passwordRequestModel)
  {
    // Any exception from the REST call propagates to the caller through the awaited task.
    await userRestService.PostPasswordRequestAsync(passwordRequestModel.EmailAddress);
  }
}
