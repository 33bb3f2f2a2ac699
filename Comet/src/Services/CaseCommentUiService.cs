/*
 * Publishes a case's comments as an observable stream. Loading fetches every comment for a case
 * and pushes the list into a one-item replay subject. Creating a comment posts it, then reloads
 * that case's list.
 */
using Comet.Model.Models.Comment;
using Comet.RestServices.Intefaces;
using Comet.Shared.Abstractions;
using Comet.UiServices.Interface;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Comet.Model.Models.CaseComment;

namespace Comet.Services;

public class CaseCommentUiService : ICaseCommentUiService
{
    private readonly ICaseCommentRestService caseCommentRestService;

    public IObservable<List<CommentModel>> Comments => comments.AsObservable();
    
    /// <summary>
    /// Buffer size 1 means new subscribers get only the latest list. Nothing is emitted until the
    /// first load completes.
    /// </summary>
    private readonly ReplaySubject<List<CommentModel>> comments = new(1);

    /// <summary>
    ///     Constructs a new instance of <see cref="CaseCommentUiService" />.
    /// </summary>
    /// <param name="caseCommentRestService">The REST service for case comments.</param>
    public CaseCommentUiService(ICaseCommentRestService caseCommentRestService)
    {
        this.caseCommentRestService = caseCommentRestService;
    }

    public async Task LoadAllCommentsAsync(Guid id)
    {
        var commentsList = await caseCommentRestService.GetAllByCaseAsync(id);
        comments.OnNext(commentsList.ToList<CommentModel>());
    }

    public async Task CreateCommentAsync(Guid id, CommentModel comment)
    {
        // Only Comment and CreatedBy are copied from the incoming model.
        var create = new CaseCommentCreateModel
        {
            CaseId = id,
            Comment = comment.Comment,
            CreatedBy = comment.CreatedBy
        };

        await caseCommentRestService.PostAsync(create);
        // This reload only runs if the post succeeds. Without it, subscribers would not see the
        // new comment.
        await LoadAllCommentsAsync(id);
    }
}
