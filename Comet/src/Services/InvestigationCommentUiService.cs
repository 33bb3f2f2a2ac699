/*
 * Fetches an investigation's comments from the REST service and publishes them through a replay
 * subject that keeps only the latest list. Creating a comment posts a model built from the
 * investigation id and the given comment, then reloads the full list so subscribers see the new
 * entry.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Comet.Model.InvestigationComment;
using Comet.Model.Models.Comment;
using Comet.RestServices.Interfaces;
using Comet.UiServices.Interface;

namespace Comet.Services;

public class InvestigationCommentUiService : IInvestigationCommentUiService
{
    public InvestigationCommentUiService(IInvestigationCommentRestService investigationCommentRestService)
    {
        this.investigationCommentRestService = investigationCommentRestService;
    }

    public IObservable<List<CommentModel>> Comments => comments.AsObservable();

    public async Task LoadAllCommentsAsync(Guid id)
    {
        var allComments = await investigationCommentRestService.GetAllByInvestigationAsync(id);
        // Each load publishes a new list typed as CommentModel, built from the returned items.
        comments.OnNext(allComments.ToList<CommentModel>());
    }

    public async Task CreateCommentAsync(Guid id, CommentModel comment)
    {
        // Only the comment text and author are copied; any other fields on the passed model are
        // not sent.
        var investigationComment = new InvestigationCommentCreateModel()
        {
            InvestigationId = id,
            Comment = comment.Comment,
            CreatedBy = comment.CreatedBy,
        };

        await investigationCommentRestService.PostAsync(investigationComment);
        await LoadAllCommentsAsync(id);
    }

    private readonly IInvestigationCommentRestService investigationCommentRestService;
    private readonly ReplaySubject<List<CommentModel>> comments = new(1);
}
