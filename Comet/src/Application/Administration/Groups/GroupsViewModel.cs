/*
 * Drives the groups admin page. InitAsync subscribes to the service's Groups stream and then asks
 * the service to load, so the list arrives through OnNextGroups rather than as a return value.
 * Create and edit open the groups modal. A delete first asks for confirmation, and after a
 * confirmed delete the page reloads, so the refreshed list comes back through the same
 * subscription. The subscription lives in subscriptionSink, which Dispose releases. The grid's
 * rows can also be exported to an Excel file.
 */
using Comet.Common;
using Comet.Shared.Abstractions;
using Comet.Common.Settings;
using Comet.Model.Group;
using Comet.Services;
using Comet.Services.Interface;
using Microsoft.Extensions.Options;
using Syncfusion.Blazor.Grids;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace Comet.Application.Administration.Groups;

public class GroupsViewModel : ViewModelBase
{
    private readonly IGroupUiService groupUiService;
    private readonly ICometModalUiService cometModalUiService;
    private readonly IOptionsMonitor<CometSettings> cometSettings;

    private List<GroupModel> groups;
    private Guid groupId;
    private SfGrid<GroupModel> tableGrid;
    private bool groupsIsLoaded;
    private bool usingApi;
    /// <summary>
    /// Holds the stream subscription made in InitAsync; every InitAsync call adds one more.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();

    public GroupsViewModel(IGroupUiService groupUiService, ICometModalUiService cometModalUiService,
        IOptionsMonitor<CometSettings> cometSettings)
    {
        this.groupUiService = groupUiService;
        this.cometModalUiService = cometModalUiService;
        this.cometSettings = cometSettings;
    }

    public List<GroupModel> Groups
    {
        get => groups;
        set => SetValue(ref groups, value);
    }

    public Guid GroupId
    {
        get => groupId;
        set => SetValue(ref groupId, value);
    }

    public SfGrid<GroupModel> TableGrid
    {
        get => tableGrid;
        set => SetValue(ref tableGrid, value);
    }

    public bool GroupsIsLoaded
    {
        get => groupsIsLoaded;
        set => SetValue(ref groupsIsLoaded, value);
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public async Task InitAsync()
    {
        // The subscription is made before the load is requested, so the values the load pushes
        // reach OnNextGroups.
        subscriptionSink.Add(groupUiService.Groups.Subscribe(OnNextGroups));
        await GetGroups();
    }

    public void SetPageReferences(SfGrid<GroupModel> tableGrid)
    {
        TableGrid = tableGrid;
    }

    public async Task GetGroups()
    {
        await groupUiService.LoadGroups();
    }

    public async Task ShowCreateGroupModal()
    {
        // Guid.Empty makes the modal view model open in add mode.
        await cometModalUiService.ShowGroupsModal(Guid.Empty);
    }

    public async Task ShowEditGroupModal(Guid groupId)
    {
        await cometModalUiService.ShowGroupsModal(groupId);
    }

    public async Task ShowDeleteGroupModal(Guid groupId)
    {
        // The group is fetched only so its name can appear in the confirmation title.
        var group = await groupUiService.GetGroupById(groupId);

        var result = await cometModalUiService.ConfirmYesNoAsync($"Delete Group {group.Name}?",
            "Are you sure you want to delete this Group? This action cannot be undone.");

        await ConfirmDeleteGroup(result, groupId);
    }

    public async Task ConfirmDeleteGroup(bool result, Guid groupId)
    {
        // A "No" answer (false) leaves everything unchanged.
        if (result)
        {
            await groupUiService.DeleteGroup(groupId);
            await GetGroups();
        }
    }

    public async Task ExportToExcelAsync(SfGridExcelExportService<GroupModel> exportService)
    {
        var props = new ExcelExportProperties
        {
            FileName = $"COMETRootApp_Resources_Export_" + $"{DateTime.Now:ddMMyy}.xlsx"
        };

        await exportService.ExportToExcelAsync(props);
    }

    private void OnNextGroups(List<GroupModel> incomingGroups)
    {
        Groups = incomingGroups;

        // Both a null list and an empty list give false.
        GroupsIsLoaded = Groups?.Any() == true;
    }
}
