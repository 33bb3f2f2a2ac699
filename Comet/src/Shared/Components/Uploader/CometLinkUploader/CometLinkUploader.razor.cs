/*
 * Blazor wrapper for the link-entry view model. It passes the OnAdd callback to the view model and
 * re-renders whenever the view model reports a property change.
 */
namespace Comet.Shared.Components.Uploader.CometLinkUploader;

using Comet.Model.Models.Attachment;
using Microsoft.AspNetCore.Components;


public partial class CometLinkUploader
{
    [Inject]
    private CometLinkUploaderViewModel ViewModel { get; set; }

    [Parameter] public EventCallback<AttachmentModelBase> OnAdd { get; set; }

    protected override void OnInitialized()
    {
        // InvokeAsync runs StateHasChanged on the component's render context, since the view model
        // may raise the event from another context.
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };
        // Parameters are already set by now, so the callback passed here is the parent's OnAdd.
        ViewModel.Init(OnAdd);
        base.OnInitialized();
    }
}
