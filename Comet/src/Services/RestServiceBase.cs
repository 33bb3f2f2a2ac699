using System.Runtime.CompilerServices;
using Comet.Services.Interface;
using Microsoft.Extensions.Logging;

namespace Comet.Services
{
    /// <summary>
    /// Base of the REST clients: logging of the failures they catch.
    /// </summary>
    public abstract class RestServiceBase
    {
        private readonly ILogger logger;

        protected RestServiceBase(ILogger logger)
        {
            this.logger = logger;
        }

        protected void LogException(Exception exception, [CallerMemberName] string methodName = null)
        {
            this.logger.LogError(exception, "{Service}.{Method} failed", GetType().Name, methodName);
        }

        /// <summary>
        /// Logs the failure and shows the message to the user as an error toast.
        /// </summary>
        protected void HandleError(string message, Exception exception, IToastUiService toastUiService, [CallerMemberName] string methodName = null)
        {
            LogException(exception, methodName);
            toastUiService.ShowError(Comet.Resources.Common.Common.Warning, message);
        }
    }
}
