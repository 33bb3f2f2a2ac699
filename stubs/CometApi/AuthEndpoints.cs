// Stand-in for the COMET REST API server: sign-in of the users it holds, password reset, and the login page settings.
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Comet.Model.Auth;
using Comet.Model.ResetPassword;
using Comet.Model.User;
using Microsoft.AspNetCore.Mvc;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace CometApi
{
    /// <summary>
    /// auth/token checks the e-mail address and password against the enabled users the store holds (a seed user's password is
    /// the seed's until a reset sets another; a user made on the Users page has none until a reset sets it) and answers the
    /// client's TokenModel with a signed JWT. Its claims are the ones the client reads: unique_name (the user id), name, email,
    /// and one claim a module named after the module's permission property of UserRoleModel (InvestigatePermission,
    /// AssuredPermission, ...) holding the numeric flags: every flag of the modules a seed user's "permissions" names, the
    /// flags of their roles for the others. A sign-in that works is written to the user log.
    /// </summary>
    public static class AuthEndpoints
    {
        public static void MapAuth(this WebApplication app)
        {
            var seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")), documentOptions: new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
            var jwt = app.Configuration.GetSection("Jwt");
            // The passwords are kept apart from the users, which the client lists.
            foreach (var seedUser in seed["users"].AsArray().OfType<JsonObject>())
            {
                app.Services.GetRequiredService<DocumentStore>().Save("userpassword", new JsonObject { ["password"] = seedUser["password"]?.DeepClone() }, Guid.Parse(seedUser["userId"].ToString()));
            }

            app.MapPost("auth/token", (AuthModel login, DocumentStore store) =>
            {
                var user = store.All("user").FirstOrDefault(u => DocumentStore.Find(u, "enabled")?.ToString() == "true"
                    && string.Equals(DocumentStore.Find(u, "emailAddress")?.ToString(), login?.EmailAddress, StringComparison.OrdinalIgnoreCase)
                    && store.Get("userpassword", DocumentStore.IdOf("user", u) ?? Guid.Empty)?["password"]?.ToString() is string password && password == login?.Password);
                // A refused sign-in answers a token without an access token, as the client reads it: nothing is stored.
                if (user is null)
                {
                    return Results.Json(new TokenModel(), Handlers.Json);
                }

                var expires = DateTimeOffset.UtcNow.AddMinutes(jwt.GetValue("Minutes", 60));
                var token = new TokenModel
                {
                    UserId = DocumentStore.IdOf("user", user).Value,
                    Firstname = DocumentStore.Find(user, "firstname")?.ToString(),
                    Lastname = DocumentStore.Find(user, "lastname")?.ToString(),
                    EmailAddress = DocumentStore.Find(user, "emailAddress")?.ToString(),
                    Culture = DocumentStore.Find(user, "culture")?.ToString(),
                    Enabled = true,
                    AccessTokenExpires = expires,
                    RefreshToken = Convert.ToBase64String(Guid.NewGuid().ToByteArray()),
                };

                var claims = new List<Claim>
                {
                    new("unique_name", token.UserId.ToString()),
                    new("name", $"{token.Firstname} {token.Lastname}"),
                    new("email", token.EmailAddress),
                };
                var seeded = seed["users"].AsArray().OfType<JsonObject>().FirstOrDefault(u => u["userId"]?.ToString() == token.UserId.ToString());
                var roles = store.GetMany("role", DocumentStore.Find(user, "roleIds"));
                foreach (var module in typeof(UserRoleModel).GetProperties().Where(p => p.PropertyType.IsEnum).Select(p => p.Name))
                {
                    var flags = seeded is not null
                        ? seeded["permissions"]?.AsArray().Any(p => p.ToString() == module) == true ? AllFlags(module) : 0
                        : roles.Aggregate(0L, (held, role) => held | (long.TryParse(DocumentStore.Find(role, module)?.ToString(), out var roleFlags) ? roleFlags : 0));
                    if (flags != 0)
                    {
                        claims.Add(new Claim(module, flags.ToString(), ClaimValueTypes.Integer64));
                    }
                }

                token.AccessToken = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
                {
                    Subject = new ClaimsIdentity(claims),
                    Issuer = jwt["Issuer"],
                    Audience = jwt["Audience"],
                    Expires = expires.UtcDateTime,
                    SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(Encoding.UTF8.GetBytes(jwt["SigningKey"])), SecurityAlgorithms.HmacSha256),
                });

                // Every sign-in is logged for the login history (userlog).
                store.Save("userlog", new JsonObject { ["userId"] = token.UserId.ToString(), ["userName"] = token.Fullname, ["created"] = DateTime.UtcNow.ToString("O") });

                return Results.Json(token, Handlers.Json);
            });

            // A reset request for a user's address keeps a reset record; the e-mail the server would send, with the link
            // to the client's /reset-password/{id}, is written to the log. Any address is answered alike.
            app.MapPost("user/passwordrequest", ([FromBody] string emailAddress, DocumentStore store) =>
            {
                if (store.All("user").Any(u => string.Equals(DocumentStore.Find(u, "emailAddress")?.ToString(), emailAddress, StringComparison.OrdinalIgnoreCase)))
                {
                    var reset = store.Save("userpasswordreset", new JsonObject { ["emailAddress"] = emailAddress });
                    app.Logger.LogInformation("Password reset e-mail to {EmailAddress}: {Link}", emailAddress,
                        $"{app.Configuration["ClientOrigins:0"]?.TrimEnd('/')}/reset-password/{DocumentStore.IdOf("userpasswordreset", reset)}");
                }

                return Results.Ok();
            });

            // The reset sets the new password of the request's user, once; an unknown or used reset id is refused.
            app.MapPost("user/passwordreset", (ResetPasswordModel reset, DocumentStore store) =>
            {
                var request = store.Get("userpasswordreset", reset.UserPasswordResetId);
                var user = store.All("user").FirstOrDefault(u => string.Equals(DocumentStore.Find(u, "emailAddress")?.ToString(), request?["emailAddress"]?.ToString(), StringComparison.OrdinalIgnoreCase));
                if (user is null)
                {
                    return Results.BadRequest();
                }

                store.Save("userpassword", new JsonObject { ["password"] = reset.Password }, DocumentStore.IdOf("user", user));
                store.Remove("userpasswordreset", reset.UserPasswordResetId);
                return Results.Ok();
            });

            // The login notice is the one the administrator saves in the system settings (pdfsetting/settings).
            app.MapGet("auth/settings", (DocumentStore store) => Results.Json(new AuthSettingsModel { LoginNotificationMessage = DocumentStore.Find(store.All("systemsetting").FirstOrDefault() ?? new JsonObject(), "LoginNotificationMessage")?.ToString() }, Handlers.Json));
        }

        /// <summary>
        /// Every flag of the module's permission enum (the type of that property of UserRoleModel).
        /// </summary>
        private static long AllFlags(string module)
        {
            var type = typeof(UserRoleModel).GetProperty(module)?.PropertyType;
            return type is null ? 0 : Enum.GetValues(type).Cast<object>().Aggregate(0L, (all, flag) => all | Convert.ToInt64(flag));
        }
    }
}
