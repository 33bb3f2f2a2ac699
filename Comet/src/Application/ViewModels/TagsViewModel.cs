using Comet.Application.Administration.Interfaces;
using Comet.Common.Enums;
using Comet.Model.Tag;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace Comet.Application.ViewModels
{
    /// <summary>
    /// Backs the tags page: mirrors the service's tag list, opens the tag dialog and deletes a tag
    /// after confirmation.
    /// </summary>
    public class TagsViewModel : ViewModelBase, IDisposable
    {
        private readonly ITagUiService tagUiService;
        private readonly ICometModalUiService cometModalUiService;
        private readonly IToastUiService toastUiService;
        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();
        private List<TagModel> tags;

        public TagsViewModel(ITagUiService tagUiService, ICometModalUiService cometModalUiService,
            IToastUiService toastUiService)
        {
            this.tagUiService = tagUiService;
            this.cometModalUiService = cometModalUiService;
            this.toastUiService = toastUiService;
        }

        public List<TagModel> Tags
        {
            get => this.tags;
            set => SetValue(ref this.tags, value);
        }

        public async Task InitAsync()
        {
            // Subscribed before loading so the list that LoadTags publishes is not missed.
            this.subscriptionSink.Add(this.tagUiService.Tags.Subscribe(incomingTags => Tags = incomingTags));
            await this.tagUiService.LoadTags();
        }

        /// <summary>
        /// An empty id opens the dialog for a new tag.
        /// </summary>
        public Task OpenTagModal(Guid tagId)
        {
            return this.cometModalUiService.ShowTagsModal(tagId);
        }

        public async Task ShowDeleteModal(TagModel tag)
        {
            if (!await this.cometModalUiService.ConfirmYesNoAsync($"Delete Tag {tag.Name}?",
                    "Are you sure you want to delete this Tag? This action cannot be undone."))
            {
                return;
            }

            try
            {
                await this.tagUiService.DeleteTag(tag.TagId);
            }
            catch (Exception ex)
            {
                // The API refuses to delete a tag that is still in use; the rest service then throws
                // its own message, shown here, and the list stays as it was.
                this.toastUiService.ShowToast("Unable to delete tag", ex.Message, ToastEnum.ToastStyle.Error, true, 0);
            }
        }

        public void Dispose()
        {
            this.subscriptionSink.Dispose();
        }
    }
}
