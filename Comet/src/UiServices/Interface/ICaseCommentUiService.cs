/*
 * Joins the comment contract with the UI service marker and adds no members.
 */
using Comet.Shared.Abstractions;

namespace Comet.UiServices.Interface;

public interface ICaseCommentUiService : ICommentUiService, IUiService
{
}
