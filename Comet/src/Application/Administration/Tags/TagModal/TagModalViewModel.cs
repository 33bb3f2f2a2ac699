/*
 * Backs a modal form for adding or editing a tag: InitAsync picks the mode from the id, loads the
 * existing tag and copies its name into TagName when editing, then rebuilds the EditContext around
 * the current Tag. Save copies TagName back into Tag, validates through EditContext, calls the
 * service's create or update method, and closes the dialog only when validation passes. InitAsync
 * must run before Save, since Save relies on the dialog reference and id it stores.
 */
using Comet.Application.Administration.Interfaces;
using Comet.DialogSystem;
using Comet.Model.Tag;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;

namespace Comet.Application.Administration.Tags.TagModal;

public class TagModalViewModel : ViewModelBase
{
    private readonly ITagUiService tagUiService;
    private Guid tagId;
    private bool isEdit;
    private List<TagModel> tags;
    private TagUpdateModel tag;
    private string tagName;
    private ModalDialogReference modalDialogReference;
    private EditContext editContext;
    private string title;
    private string buttonName;

    public TagModalViewModel(ITagUiService tagUiService)
    {
        this.tagUiService = tagUiService;
        this.tag = new TagUpdateModel();
        this.EditContext = new EditContext(this.tag);
        Title = "Add Tag";
        ButtonName = "Add";
    }

    public bool IsEdit
    {
        get => isEdit;
        set => SetValue(ref isEdit, value);
    }

    public List<TagModel> Tags
    {
        get => tags;
        set => SetValue(ref tags, value, true);
    }

    public TagUpdateModel Tag
    {
        get => tag;
        set => SetValue(ref tag, value);
    }

    public string TagName
    {
        get => tagName;
        set => SetValue(ref tagName, value);
    }

    public EditContext EditContext
    {
        get => editContext;
        set => SetValue(ref editContext, value);
    }

    public string Title
    {
        get => title;
        set => SetValue(ref title, value);
    }

    public string ButtonName
    {
        get => buttonName;
        set => SetValue(ref buttonName, value);
    }

    public async Task InitAsync(ModalDialogReference modalDialogReference, Guid tagId)
    {
        this.modalDialogReference = modalDialogReference;
        this.tagId = tagId;
        // An empty Guid means add mode; any other id switches to edit mode and loads that tag.
        this.isEdit = this.tagId != Guid.Empty;
        this.Tag = new TagUpdateModel();
        if (this.isEdit)
        {
            this.Tag = await this.tagUiService.GetTagById(this.tagId);
            Title = "Edit Tag";
            ButtonName = "Edit";
            this.SetFormFields();
        }

        // The context has to be rebuilt after Tag is replaced, otherwise validation would keep
        // checking the object created in the constructor.
        this.EditContext = new EditContext(this.Tag);
    }

    public async Task Save()
    {
        if (this.IsEdit)
        {
            await this.UpdateTag();
        }
        else
        {
            await this.CreateTag();
        }
    }

    private async Task CreateTag()
    {
        // The name is edited through TagName, so it is copied into Tag before validating; without
        // this the old name would be validated and sent.
        this.ApplyFormFields();
        if (this.EditContext.Validate())
        {
            await this.tagUiService.CreateTag(Tag);
            // When validation fails this is skipped and the dialog stays open.
            this.Close();
        }
    }

    private async Task UpdateTag()
    {
        this.ApplyFormFields();
        if (this.EditContext.Validate())
        {
            // The id stored by InitAsync picks the record, and Tag carries the new values.
            await this.tagUiService.UpdateTag(this.tagId, this.Tag);
            this.Close();
        }
    }

    private void SetFormFields()
    {
        this.TagName = this.Tag.Name;
    }

    private void ApplyFormFields()
    {
        this.Tag.Name = this.TagName;
    }

    private void Close() => this.modalDialogReference.Close();
}
