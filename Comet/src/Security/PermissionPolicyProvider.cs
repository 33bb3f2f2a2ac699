using Comet.Common;
using Comet.Common.Permissions;
using Comet.Utility;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Options;

namespace Comet.Security
{
    /// <summary>
    /// Builds the policy of a HasPermission attribute from its name: the signed-in user must hold
    /// any of the rights it lists, as ClaimsUtility reads them from the token. Other names go to
    /// the default provider.
    /// </summary>
    public class PermissionPolicyProvider : DefaultAuthorizationPolicyProvider
    {
        public PermissionPolicyProvider(IOptions<AuthorizationOptions> options) : base(options)
        {
        }

        public override async Task<AuthorizationPolicy> GetPolicyAsync(string policyName)
        {
            if (!policyName.StartsWith(HasPermissionAttribute.PolicyPrefix, StringComparison.Ordinal))
            {
                return await base.GetPolicyAsync(policyName);
            }

            var flags = policyName.Substring(HasPermissionAttribute.PolicyPrefix.Length).Split(',').Select(long.Parse).ToArray();
            var permissions = new PermissionSet
            {
                InvestigatePermission = (InvestigatePermissions)flags[0],
                AssuredPermission = (AssuredPermissions)flags[1],
                ActionTrackerPermission = (ActionTrackerPermissions)flags[2],
                IncidentManagementPermission = (IncidentManagementPermissions)flags[3],
                ExpertExtensionPermission = (ExpertExtensionPermissions)flags[4]
            };

            return new AuthorizationPolicyBuilder()
                .RequireAuthenticatedUser()
                .RequireAssertion(context =>
                {
                    var claimsUtility = new ClaimsUtility();
                    claimsUtility.SetClaims(context.User);
                    return claimsUtility.HasPermissions(permissions);
                })
                .Build();
        }
    }
}
