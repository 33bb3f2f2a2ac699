using Comet.Model.Models.Comment;

namespace Comet.UiServices.Interface;

/// <summary>
/// The comments of one entity, as the chat box shows them.
/// </summary>
public interface ICommentUiService
{
    Task LoadAllCommentsAsync(Guid id);
    Task CreateCommentAsync(Guid id, CommentModel comment);
    IObservable<List<CommentModel>> Comments { get; }
}
