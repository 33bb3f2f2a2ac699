/*
 * Case-to-user link with both ids checked as non-empty, plus the user's details.
 */
using Comet.Common.Attributes;
using Comet.Model.User;

namespace Comet.Model.Models.CaseUser;

public class CaseUserModel
{
    [RequiresNonEmptyGuid]
    public Guid UserId { get; set; }

    [RequiresNonEmptyGuid]
    public Guid CaseId { get; set; }

    public UserModel User { get; set; }
}
