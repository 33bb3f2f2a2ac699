/*
 * Names a workspace and a report by Guid, plus a role string, for requesting an embed token.
 */
using System;

namespace Comet.Model.Models.PowerBi
{
    public class EmbedTokenRequest
    {
        public Guid WorkspaceId { get; set; }
        public Guid ReportId { get; set; }
        public string Role { get; set; }
    }
}
