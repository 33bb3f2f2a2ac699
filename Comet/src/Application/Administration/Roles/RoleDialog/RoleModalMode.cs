/*
 * Names the three modes a role dialog opens in: create, clone or merge.
 */
namespace Comet.Application.Administration.Roles.RoleDialog
{
    public enum RoleModalMode
    {
        Create,
        Clone,
        Merge
    }
}
