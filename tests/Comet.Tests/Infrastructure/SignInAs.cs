using Comet.Model.Auth;
using Comet.Model.ResetPassword;
using Comet.Model.User;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Microsoft.Extensions.DependencyInjection;

namespace Comet.Tests.Infrastructure
{
    public abstract partial class CometTestContext
    {
        /// <summary>
        /// Signs a user made on the Users page in through the program's authentication service, their password set as a
        /// forgotten one is: the login page's reset request, then the reset with the id its e-mail's link carries.
        /// </summary>
        protected async Task SignInAsAsync(UserModel user)
        {
            var users = this.Services.GetRequiredService<IUserRestService>();
            await users.PostPasswordRequestAsync(user.EmailAddress);
            var resetId = CometApi.DocumentStore.IdOf("userpasswordreset", this.Api.Store.All("userpasswordreset").Last(r => r["emailAddress"]?.ToString() == user.EmailAddress)).Value;
            await users.PostPasswordResetAsync(new ResetPasswordModel { UserPasswordResetId = resetId, Password = "Answer2026" });
            await this.Services.GetRequiredService<IAuthenticationService>().Login(new AuthModel { EmailAddress = user.EmailAddress, Password = "Answer2026" }, null);
        }
    }
}
