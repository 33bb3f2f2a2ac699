/*
 * Empty view model injected by the AuditActions page; holds no state.
 */
namespace Comet.Application.Assured.AuditActions;

using Comet.Shared.Abstractions;

public class AuditActionsViewModel: ViewModelBase
{
    public AuditActionsViewModel()
    {
    }
}
