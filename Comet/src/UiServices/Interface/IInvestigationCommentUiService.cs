/*
 * Joins the comment contract with the UI service marker and adds no members of its own.
 */
using Comet.Shared.Abstractions;

namespace Comet.UiServices.Interface;

public interface IInvestigationCommentUiService : ICommentUiService, IUiService
{
}
