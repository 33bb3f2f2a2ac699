using AngleSharp.Dom;
using Blazored.LocalStorage;
using Bunit;
using Comet.Model.Auth;
using Comet.Services.Interface;
using Comet.Tests.Infrastructure;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Xunit;

namespace Comet.Tests.Shell
{
    /// <summary>
    /// The shell's pages as a user meets them: the address bUnit's NavigationManager holds, the
    /// token the program keeps in local storage, and the buttons and fields of the markup.
    /// </summary>
    public abstract class ShellTestContext : CometTestContext
    {
        protected const string ActionTrackerEmail = "actions@comet.local";
        protected const string ActionTrackerPassword = "Comet-Actions-1";
        protected static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        protected ShellTestContext(ApiServer api) : base(api)
        {
            // What the WebAssembly host adds besides the program's services: its configuration, and
            // the real authorization service in place of bUnit's placeholder, so that
            // AuthorizeRouteView asks the program's policy provider.
            this.Services.AddSingleton<IConfiguration>(new ConfigurationBuilder().Build());
            this.Services.RemoveAll<IAuthorizationService>();
            this.Services.AddAuthorizationCore();
        }

        protected NavigationManager Navigation => this.Services.GetRequiredService<NavigationManager>();

        /// <summary>
        /// The address relative to the base, e.g. "login?returnUrl=help".
        /// </summary>
        protected string Address => this.Navigation.ToBaseRelativePath(this.Navigation.Uri);

        protected Task<string> StoredTokenAsync() =>
            this.Services.GetRequiredService<ILocalStorageService>().GetItemAsStringAsync("access_token").AsTask();

        protected Task<TokenModel> SignInAsync(string email, string password) =>
            this.Services.GetRequiredService<IAuthenticationService>().Login(new AuthModel { EmailAddress = email, Password = password }, null);

        protected void WaitForAddress(string address) =>
            Assert.True(SpinWait.SpinUntil(() => this.Address == address, Wait), $"The address stayed at '{this.Address}', not '{address}'.");

        protected static IElement Button<T>(IRenderedComponent<T> root, string text) where T : IComponent
        {
            root.WaitForAssertion(() => Assert.Contains(root.FindAll("button"), b => b.TextContent.Trim() == text), Wait);
            return root.FindAll("button").First(b => b.TextContent.Trim() == text);
        }

        protected static IElement Input<T>(IRenderedComponent<T> root, string placeholder) where T : IComponent
        {
            root.WaitForAssertion(() => root.Find($"input[placeholder='{placeholder}']"), Wait);
            return root.Find($"input[placeholder='{placeholder}']");
        }
    }
}
