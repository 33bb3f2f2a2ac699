/*
 * Links one user, with the user's name, to an alert group through a pair of ids.
 */
using System;

namespace Comet.Model.AlertGroupUser
{
    public class AlertGroupUserModel
    {
        public Guid AlertGroupUserId { get; set; }
        public Guid AlertGroupId { get; set; }
        public Guid UserId { get; set; }
        public string UserName { get; set; }
    }
}
