using System.Threading.Tasks;
using Comet.Model.Auth;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Authentication Service Interface
    /// </summary>
    public interface IAuthenticationService : ITransientService
    {
        /// <summary>
        /// Login
        /// </summary>
        /// <param name="loginModel"></param>
        /// <param name="returnUrl"></param>
        /// <returns></returns>
        Task<TokenModel> Login(AuthModel loginModel, string returnUrl);

        /// <summary>
        /// Logout
        /// </summary>
        /// <returns></returns>
        Task Logout();

        /// <summary>
        /// Get settings
        /// </summary>
        /// <returns></returns>
        Task<AuthSettingsModel> GetSettings();
    }
}
