/*
 * Holds the state of a comment chat box for one entity. Init stores the service and entity id,
 * subscribes to the service's comment stream, asks the service to load every comment for that
 * entity, and then wraps a new comment in an edit context. Each list pushed by the stream replaces
 * Comments and recomputes CommentsLoaded. CreateComment relies on Init having set the service and
 * entity id, and Dispose ends the stream subscription.
 */
using Microsoft.AspNetCore.Components.Forms;
using Comet.Model.Models.Comment;
using Comet.Shared.Abstractions;
using Comet.UiServices.Interface;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace Comet.Shared.Chatbox
{
    public class ChatboxModalViewModel : ViewModelBase, IDisposable
    {
        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();
        private ICommentUiService commentUiService;
        private Guid entityId;

        public List<CommentModel> Comments { get { return comments; } set { SetValue(ref comments, value, true); } }
        private List<CommentModel> comments;

        public bool IsClosed { get { return isClosed; } set { SetValue(ref isClosed, value); } }
        private bool isClosed;

        public EditContext EditCommentContext { get { return editCommentContext; } set { SetValue(ref editCommentContext, value, true); } }
        private EditContext editCommentContext = new EditContext(new object());

        public CommentModel Comment { get { return comment; } set { SetValue(ref comment, value); } }
        private CommentModel comment;

        public bool CommentsLoaded { get { return commentsLoaded; } set { SetValue(ref commentsLoaded, value); } }
        private bool commentsLoaded;
        public ChatboxModalViewModel()
        { }
        public async Task Init(ICommentUiService commentUiService, Guid entityId)
        {
            this.commentUiService = commentUiService;
            this.entityId = entityId;

            Comment = new CommentModel();

            // Subscribing before the load lets OnNextComments receive the list that the load
            // pushes through the stream.
            this.subscriptionSink.Add(this.commentUiService.Comments.Subscribe(OnNextComments));
            await this.commentUiService.LoadAllCommentsAsync(entityId);

            // Built after Comment is assigned so validation runs against the new comment; until
            // Init runs, the default context wraps a placeholder object.
            EditCommentContext = new EditContext(Comment);
        }

        public void OnNextComments(List<CommentModel> incomingComments)
        {
            this.Comments = incomingComments;
            // True only for a non-null, non-empty list, so an empty result leaves this false even
            // after loading has finished.
            CommentsLoaded = Comments?.Any() == true;
        }

        public async Task CreateComment()
        {
            // The comment is sent only when the context's validators pass; otherwise nothing is
            // sent and no error is raised.
            if (EditCommentContext.Validate())
            {
                await commentUiService.CreateCommentAsync(entityId, Comment);
            }
        }

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }
    }
}
