using System.Security.Claims;
using System.Text.Json;
using Microsoft.IdentityModel.Tokens;

namespace Comet.Utility
{
    /// <summary>
    /// Reads the claims from the payload of a JWT. The signature is not checked here; the API
    /// checks it on every call.
    /// </summary>
    public class TokenParser
    {
        public IEnumerable<Claim> ParseClaimsFromJwt(string jwt)
        {
            var payload = jwt.Split('.')[1];
            using var document = JsonDocument.Parse(Base64UrlEncoder.Decode(payload));

            var claims = new List<Claim>();
            foreach (var property in document.RootElement.EnumerateObject())
            {
                // An array claim, such as several roles, becomes one claim per element.
                if (property.Value.ValueKind == JsonValueKind.Array)
                {
                    claims.AddRange(property.Value.EnumerateArray().Select(value => new Claim(property.Name, value.ToString())));
                }
                else
                {
                    claims.Add(new Claim(property.Name, property.Value.ToString()));
                }
            }

            return claims;
        }
    }
}
