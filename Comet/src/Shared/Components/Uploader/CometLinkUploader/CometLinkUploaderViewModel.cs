/*
 * Form state for adding a hyperlink attachment. The constructor builds the attachment, binds an
 * EditContext to it and hooks validation into that context. Validation writes messages to a store
 * tied to the same context. A valid submit sends the attachment to the callback given in Init,
 * then blanks the form fields.
 */
namespace Comet.Shared.Components.Uploader.CometLinkUploader;

using System;
using System.Threading.Tasks;
using Comet.Model.Models.Attachment;
using Comet.Model.Resources.ValidationMessages;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Comet.Shared.Abstractions;

public class CometLinkUploaderViewModel : ViewModelBase
{
    private readonly ValidationMessageStore messageStore;
    private AttachmentModelBase attachment;
    private EventCallback<AttachmentModelBase> onAdd;

    public EditContext EditContext { get; set; }

    public AttachmentModelBase Attachment
    {
        get => attachment;
        set => SetValue(ref attachment, value, true);
    }

    public CometLinkUploaderViewModel()
    {
        // Type is set once here and is not reset after submit, so every added item is a hyperlink.
        Attachment = new AttachmentModelBase { Type = "hyperlink" };
        EditContext = new EditContext(Attachment);
        EditContext.OnValidationRequested += HandleValidationRequested;
        // The message store needs the EditContext, so it is built only after the context exists.
        messageStore = new ValidationMessageStore(EditContext);
    }

    public void Init(EventCallback<AttachmentModelBase> onAdd)
    {
        // Must be called before a submit, or OnValidSubmit invokes an empty callback.
        this.onAdd = onAdd;
    }

    public async Task OnValidSubmit()
    {
        // The same Attachment object is passed, and its fields are cleared once the callback
        // finishes.
        await onAdd.InvokeAsync(Attachment);
        Attachment.Name = null;
        Attachment.Hyperlink = null;
    }

    private void HandleValidationRequested(object sender, ValidationRequestedEventArgs args)
    {
        // Old messages are dropped first so each validation pass reports only current errors.
        this.messageStore.Clear();

        if (!string.IsNullOrWhiteSpace(Attachment.Hyperlink))
        {
            // Only absolute URIs pass; a relative path such as /docs/file gets the invalid-URL
            // message.
            if (!Uri.IsWellFormedUriString(Attachment.Hyperlink, UriKind.Absolute))
            {
                this.messageStore.Add(() => Attachment.Hyperlink, ValidationMessages.LinkIsNotValidURL);
            }
        }
        else
        {
            // Null, empty or whitespace-only links get the required message instead.
            this.messageStore.Add(() => Attachment.Hyperlink, ValidationMessages.LinkIsRequired);
        }
    }
}
