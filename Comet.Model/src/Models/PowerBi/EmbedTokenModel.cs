/*
 * Pairs a report's details with an embed token in one result.
 */
namespace Comet.Model.Models.PowerBi
{
    public class EmbedTokenModel
    {
        public PowerBiReport Report { get; set; }
        public PowerBiEmbedToken EmbedToken { get; set; }
    }
}
