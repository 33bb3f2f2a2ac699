/*
 * Holds the state behind a modal for creating, inline-editing and deleting an investigation's
 * changes. InitAsync stores the investigation id and subscribes three service observables into one
 * CompositeDisposable. It then starts both loads, so results pushed by the loads reach
 * OnNextInvestigation, OnNextInvestigationChanges and OnNextChanges. Those callbacks copy the
 * values into properties, and only Changes is set without raisePropertyChanged: false. Only one
 * row can be edited inline at a time: EnableInlineEdit refuses while any inline field is set, and
 * CancelInlineEdit resets all three. Dispose ends the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.Change;
using Comet.Model.Investigation;
using Comet.Model.InvestigationChange;
using Comet.Resources.InvestigateModule.Investigation.SidGrid;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.Investigation.InvestigationChangesModal;

using SidGrid = Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid;

public class InvestigationChangesModalViewModel : ViewModelBase, IDisposable
{
    /// <summary>
    /// Every subscription made in InitAsync is added here, so one Dispose call detaches them all.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();
    private readonly IInvestigationChangeUiService investigationChangeUiService;
    private readonly IInvestigationStateUiService investigationStateUiService;
    private readonly IToastUiService toastUiService;
    private IList<ChangeModel> changes;
    private IList<InvestigationChangeModel> investigationChanges;
    private Guid investigationId;
    private bool isClosed;
    private bool isArchived;
    private bool isDeleted;

    public InvestigationChangeUpdateModel Change { get; set; } = new();

    public List<ChangeModel> FilteredEditChanges { get; set; } = new();

    public InvestigationChangesModalViewModel(
        IInvestigationChangeUiService investigationChangeUiService,
        IInvestigationStateUiService investigationStateUiService,
        IToastUiService toastUiService)
    {
        this.investigationChangeUiService = investigationChangeUiService;
        this.investigationStateUiService = investigationStateUiService;
        this.toastUiService = toastUiService;
    }

    /// <summary>
    /// CategorySelected is true once the create form's Category is set; FilteredChanges depends on
    /// that category.
    /// </summary>
    public bool CategorySelected => Change?.Category is not null;

    public IList<ChangeModel> Changes
    {
        get => changes;
        set => SetValue(ref changes, value);
    }

    /// <summary>
    /// FilteredChanges is rebuilt on each read from Changes matching Change.Category, and is null
    /// when Changes is null.
    /// </summary>
    public List<ChangeModel> FilteredChanges => Changes?.Where(x => x.Category == Change?.Category).ToList();

    public IList<InvestigationChangeModel> InvestigationChanges
    {
        get => investigationChanges;
        set => SetValue(ref investigationChanges, value, raisePropertyChanged: false);
    }

    public bool IsClosed
    {
        get => isClosed;
        set => SetValue(ref isClosed, value, raisePropertyChanged: false);
    }

    public bool IsArchived
    {
        get => isArchived;
        set => SetValue(ref isArchived, value, raisePropertyChanged: false);
    }

    public bool IsDeleted
    {
        get => isDeleted;
        set => SetValue(ref isDeleted, value, raisePropertyChanged: false);
    }

    /// <summary>
    /// IsEdit is true only when the investigation is not closed, not archived and not deleted; any
    /// one flag makes it false.
    /// </summary>
    public bool IsEdit => !IsClosed && !IsArchived && !IsDeleted;

    public string InlineEditCategory { get; set; }
    
    public string InlineEditChange { get; set; }
    
    public string InlineEditDescription { get; set; }

    public void Dispose()
    {
        subscriptionSink?.Dispose();
    }

    public void CancelInlineEdit()
    {
        InlineEditCategory = null;
        InlineEditChange = null;
        InlineEditDescription = null;
    }

    public async Task CreateChange()
    {
        // This uses the id stored by InitAsync, which must run before this call.
        Change.InvestigationId = investigationId;

        var newChange = await investigationChangeUiService.CreateInvestigationChangeAsync(Change);
        // Change is replaced only when the service returns a change, so after a null result the
        // form keeps the user's input and no toast appears.
        if (newChange is not null)
        {
            Change = new();
            toastUiService.ShowSuccess(SidGrid.Success, SidGrid.ChangeHasBeenCreated);
        }
    }

    public async Task DeleteChange(Guid changeId)
    {
        await investigationChangeUiService.DeleteInvestigationChangeAsync(changeId, investigationId);
        // Clearing the inline fields after a delete allows a new row to enter edit mode.
        CancelInlineEdit();
    }

    public void EnableInlineEdit(InvestigationChangeModel change)
    {
        // The ?? chain gives a value if any inline field is set. With InlineEditChange "X" and the
        // others null it yields "X", so another row is blocked from entering edit mode.
        if ((InlineEditCategory ?? InlineEditChange ?? InlineEditDescription) is not null)
        {
            return;
        }
        
        InlineEditCategory = change.Category;
        InlineEditChange = change.Change;
        InlineEditDescription = change.Description;

        // The change options for the edit row are limited to the category being edited, using the
        // same match as FilteredChanges.
        FilteredEditChanges = Changes?.Where(x => x.Category == InlineEditCategory).ToList();
    }

    public async Task SaveInlineEdit(InvestigationChangeModel change)
    {
        // The passed model is changed in place before the update call. Category and Change are
        // always overwritten, while an empty edited description keeps the old one.
        change.Category = InlineEditCategory;
        change.Change = InlineEditChange;
        change.Description = !string.IsNullOrEmpty(InlineEditDescription) ? InlineEditDescription : change.Description;
        
        await investigationChangeUiService.UpdateInvestigationChangeAsync(change);
        CancelInlineEdit();
    }

    public async Task InitAsync(Guid investigationId)
    {
        this.investigationId = investigationId;

        // The subscriptions are made before the loads below, so values pushed while loading reach
        // the callbacks.
        subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
        subscriptionSink.Add(investigationChangeUiService.InvestigationChanges.Subscribe(OnNextInvestigationChanges));
        subscriptionSink.Add(investigationChangeUiService.Changes.Subscribe(OnNextChanges));
        
        await investigationChangeUiService.LoadInvestigationChangesAsync(investigationId);
        await investigationChangeUiService.LoadChangesAsync();
    }

    private void OnNextChanges(IList<ChangeModel> changes)
    {
        Changes = changes;
    }

    private void OnNextInvestigationChanges(IList<InvestigationChangeModel> investigationChanges)
    {
        InvestigationChanges = investigationChanges;
    }

    private void OnNextInvestigation(InvestigationModel investigation)
    {
        IsClosed = investigation.IsClosed;
        IsArchived = investigation.Archived;
        IsDeleted = investigation.IsDeleted;
    }
}
