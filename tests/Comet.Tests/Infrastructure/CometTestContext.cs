using Blazored.LocalStorage;
using Bunit;
using Comet.Common.Permissions;
using Comet.Common.Settings;
using Comet.Model.Auth;
using Comet.Model.Models.Role;
using Comet.Model.User;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Comet.Tests.Infrastructure
{
    /// <summary>
    /// A bUnit context joined as Program.cs joins the program: the HttpClient on the API stand-in,
    /// the settings with every module flag off, and AddCometApplication. Pages are rendered
    /// directly, so those of an unlicensed module are tried behind the licence check.
    /// </summary>
    public abstract partial class CometTestContext : BunitContext, IClassFixture<ApiServer>, IAsyncLifetime
    {
        public const string AdminEmail = "admin@comet.local";
        public const string AdminPassword = "Comet-Admin-1";

        /// <summary>A one-pixel PNG picture, uploaded as a user uploads one.</summary>
        protected static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");

        protected CometTestContext(ApiServer api)
        {
            this.Api = api;
            this.JSInterop.Mode = JSRuntimeMode.Loose;
            this.Services.AddScoped(_ => new HttpClient { BaseAddress = api.BaseAddress });
            this.Services.Configure<CometSettings>(_ => { });
            this.Services.AddCometApplication();
            this.Services.AddSingleton<ILocalStorageService, MemoryLocalStorage>();
        }

        protected ApiServer Api { get; }

        /// <summary>A file of the given type as the program's uploader sends it.</summary>
        protected static MultipartFormDataContent FileForm(string fileName, string contentType, byte[] bytes) =>
            new() { { new ByteArrayContent(bytes) { Headers = { ContentType = new(contentType) } }, "file", fileName } };

        Task IAsyncLifetime.InitializeAsync() => Task.CompletedTask;

        /// <summary>
        /// Disposes the rendered components and services asynchronously, as some of the program's
        /// view models are only IAsyncDisposable.
        /// </summary>
        async Task IAsyncLifetime.DisposeAsync() => await this.DisposeAsync();

        /// <summary>
        /// Signs the seed administrator in through the program's own authentication service.
        /// </summary>
        protected Task<TokenModel> SignInAsync() =>
            this.Services.GetRequiredService<IAuthenticationService>().Login(new AuthModel { EmailAddress = AdminEmail, Password = AdminPassword }, null);

        /// <summary>
        /// A user holding the rights through a role of their own, stored through the program's role and user services
        /// as the Roles and Users pages store them.
        /// </summary>
        protected async Task<UserModel> CreateUserAsync(string firstname, string lastname, string emailAddress, PermissionSet rights)
        {
            var role = await this.Services.GetRequiredService<IRoleRestService>().CreateRoleAsync(new RoleModel
            {
                RoleName = $"{firstname} {lastname}", InvestigatePermission = rights.InvestigatePermission, AssuredPermission = rights.AssuredPermission,
                ActionTrackerPermission = rights.ActionTrackerPermission, IncidentManagementPermission = rights.IncidentManagementPermission,
                ExpertExtensionPermission = rights.ExpertExtensionPermission,
            });
            return await this.Services.GetRequiredService<IUserRestService>().PostAsync(new UserUpdateModel
            {
                Firstname = firstname, Lastname = lastname, EmailAddress = emailAddress, Enabled = true, RoleIds = new List<Guid> { role.RoleId },
            });
        }
    }
}
