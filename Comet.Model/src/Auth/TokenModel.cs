/*
 * Extends the user model with an access token, its expiry time and a refresh token.
 */
using System;

namespace Comet.Model.Auth
{
    public class TokenModel : User.UserModel
    {
        public string AccessToken { get; set; }
        public DateTimeOffset AccessTokenExpires { get; set; }
        public string RefreshToken { get; set; }
    }
}
