/*
 * Checks one rule at a time in the pieces the shell's routing and security rely on. These are
 * ClaimsUtility's reading of permission claims, TokenParser's reading of a token payload, the
 * licence view model's mapping of an address to a module, the permission policies run through the
 * registered IAuthorizationService, and IRestService's handling of error and empty answers. Claim
 * cases build principals directly with the User helper. The other cases resolve services from the
 * test context, and the rest cases call the test API server.
 */
using System.Net;
using System.Security.Claims;
using System.Text;
using Comet.Common;
using Comet.Common.Permissions;
using Comet.Services.Interface;
using Comet.Shared.LicensedRouteView;
using Comet.Tests.Infrastructure;
using Comet.Utility;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Comet.Tests.Shell
{
    /// <summary>
    /// The rules the shell's jobs rest on: reading rights from the token's claims, the licence
    /// check's route matching, the permission attributes and the rest layer's errors.
    /// </summary>
    public class RuleTests : ShellTestContext
    {
        public RuleTests(ApiServer api) : base(api)
        {
        }

        [Theory]
        [InlineData(InvestigatePermissions.ViewAdministration, true)]
        [InlineData(InvestigatePermissions.ViewAdministration | InvestigatePermissions.ViewReports, true)]
        [InlineData(InvestigatePermissions.ViewReports, false)]
        public void ClaimsUtility_HasPermissions_WhenTheUserHoldsAnyAskedRight(InvestigatePermissions asked, bool expected)
        {
            var claimsUtility = new ClaimsUtility();
            // The user holds only ViewAdministration, written as the flag's numeric value. Asking
            // for it alone passes, and so does asking for it together with ViewReports, since
            // holding any one asked right is enough. ViewReports alone fails.
            claimsUtility.SetClaims(User(new Claim("InvestigatePermission", ((long)InvestigatePermissions.ViewAdministration).ToString())));

            Assert.Equal(expected, claimsUtility.HasPermissions(asked));
        }

        [Fact]
        public void ClaimsUtility_WithoutClaims_HasNoPermissions()
        {
            var claimsUtility = new ClaimsUtility();
            // A null claims set must leave the utility answering false.
            claimsUtility.SetClaims(null);

            Assert.False(claimsUtility.HasPermissions(InvestigatePermissions.ViewAdministration));
        }

        [Fact]
        public void TokenParser_ReadsEveryClaimOfThePayload_OneClaimPerArrayElement()
        {
            // The payload mixes a string, a number and an array. The number 12 is expected back as
            // the text "12", and the two-element array as two claims of the same type.
            var payload = "{\"unique_name\":\"5f0c3a52-8d1e-4b7a-9c61-2e4f8a9b0d13\",\"email\":\"a@b.c\",\"AssuredPermission\":12,\"role\":[\"x\",\"y\"]}";
            // The token is joined from a fixed first segment, the payload encoded by Base64Url,
            // and an empty last segment. The assertions only concern claims taken from the
            // payload.
            var jwt = "eyJhbGciOiJub25lIn0." + Base64Url(payload) + ".";

            var claims = new TokenParser().ParseClaimsFromJwt(jwt).ToList();

            Assert.Equal("5f0c3a52-8d1e-4b7a-9c61-2e4f8a9b0d13", claims.Single(c => c.Type == "unique_name").Value);
            Assert.Equal("a@b.c", claims.Single(c => c.Type == "email").Value);
            Assert.Equal("12", claims.Single(c => c.Type == "AssuredPermission").Value);
            Assert.Equal(new[] { "x", "y" }, claims.Where(c => c.Type == "role").Select(c => c.Value));
        }

        /// <summary>
        /// The module comes from the address's first segment, so investigate and sid-grid both give
        /// Investigate, and a longer path counts only its first part. Addresses tied to no module
        /// pass with no module set. Capitalised Investigate also passes with no module, which shows
        /// the match is case-sensitive. The modules that are named fail, because none is licensed
        /// in this setup.
        /// </summary>
        [Theory]
        [InlineData("investigate", false, "Investigate")]
        [InlineData("sid-grid/5f0c3a52-8d1e-4b7a-9c61-2e4f8a9b0d13", false, "Investigate")]
        [InlineData("incidentmanagement/admin/riskmatrix", false, "Incident Management")]
        [InlineData("assured", false, "Assured")]
        [InlineData("actiontracker", false, "Action Tracker")]
        [InlineData("admin/settings", true, null)]
        [InlineData("assured-lite-discover-and-analyse/1", true, null)]
        [InlineData("Investigate", true, null)]
        public void LicenceCheck_GatesTheModuleOfTheFirstSegment(string address, bool licensed, string module)
        {
            // Navigation happens before the view model is resolved and checked, so the check runs
            // against this address.
            this.Navigation.NavigateTo(address);
            var viewModel = this.Services.GetRequiredService<LicensedRouteViewViewModel>();

            Assert.Equal(licensed, viewModel.LicenceCheck());
            Assert.Equal(module, viewModel.ModuleString);
        }

        [Theory]
        [InlineData("InvestigatePermission", true)]
        [InlineData("ActionTrackerPermission", false)]
        [InlineData(null, false)]
        public async Task PermissionAttribute_AllowsOnlyAUserHoldingItsRights(string claimType, bool allowed)
        {
            // The attribute's Policy string is the name the authorization service resolves, the
            // same name a page carrying the attribute would use.
            var policyName = new HasPermissionAttribute(InvestigatePermissions.Admin_ManageTags).Policy;
            // A null claim type gives an identity with no claims. The ActionTrackerPermission case
            // carries the right number under another module's claim type, so the value alone is
            // not enough.
            var user = claimType is null
                ? new ClaimsPrincipal(new ClaimsIdentity())
                : User(new Claim(claimType, ((long)InvestigatePermissions.Admin_ManageTags).ToString()));

            var result = await this.Services.GetRequiredService<IAuthorizationService>().AuthorizeAsync(user, policyName);

            Assert.Equal(allowed, result.Succeeded);
        }

        [Fact]
        public async Task AdminPermissionsAttribute_AllowsAnyModulesAdministration()
        {
            // An Assured administration right, not an Investigate one, must satisfy this policy.
            var policyName = new HasAdminPermissionsAttribute().Policy;
            var assuredAdmin = User(new Claim("AssuredPermission", ((long)AssuredPermissions.ViewAdministration).ToString()));

            var result = await this.Services.GetRequiredService<IAuthorizationService>().AuthorizeAsync(assuredAdmin, policyName);

            Assert.True(result.Succeeded);
        }

        [Fact]
        public async Task RestService_AnswerOtherThanSuccess_RaisesItsStatus()
        {
            var restService = this.Services.GetRequiredService<IRestService>();

            // A random id names no user, so the server answers 404. GetAsync raises
            // HttpRequestException carrying that status instead of returning a value.
            var error = await Assert.ThrowsAsync<HttpRequestException>(() => restService.GetAsync<object>($"user/{Guid.NewGuid()}"));

            Assert.Equal(HttpStatusCode.NotFound, error.StatusCode);
        }

        [Fact]
        public async Task RestService_AnswerWithoutBody_ReadsAsDefault()
        {
            var restService = this.Services.GetRequiredService<IRestService>();

            // The password request is answered with no body, and PostAsync turns that into
            // default, which is null for object.
            Assert.Null(await restService.PostAsync<object>("user/passwordrequest", AdminEmail));
        }

        /// <summary>
        /// Giving the identity an authentication type makes it authenticated; without one,
        /// IsAuthenticated would be false.
        /// </summary>
        private static ClaimsPrincipal User(params Claim[] claims) => new(new ClaimsIdentity(claims, "jwt"));

        /// <summary>
        /// Standard Base64 made URL-safe, as JWT segments use it: the = padding is dropped, and +
        /// and / become - and _.
        /// </summary>
        private static string Base64Url(string text) =>
            Convert.ToBase64String(Encoding.UTF8.GetBytes(text)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }
}
