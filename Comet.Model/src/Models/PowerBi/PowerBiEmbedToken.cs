/*
 * Holds an embed token string with its Guid identifier and its expiry time.
 */
using System;

namespace Comet.Model.Models.PowerBi
{
    public class PowerBiEmbedToken
    {
        public string Token { get; set; }
        public Guid TokenId { get; set; }
        public DateTime Expiration { get; set; }
    }
}
