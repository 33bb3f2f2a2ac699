/*
 * Pairs a token string with its refresh token string.
 */
namespace Comet.Model.Auth
{
    public class TokenRefreshModel
    {
        public string Token { get; set; }
        public string RefreshToken { get; set; }
    }
}
