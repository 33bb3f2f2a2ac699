/*
 * Backs an admin page for investigation user roles: it mirrors the role list from the UI service's
 * InvestigationUserRoles stream into a bindable property, forwards add and edit requests to the
 * modal service, and runs a delete as fetch, confirm, then delete. InitAsync must run first,
 * because it opens the only subscription, and Dispose ends it. The page must also hand over its
 * grid through SetPageReferences before the Excel export can run.
 */
using Microsoft.AspNetCore.Components.Forms;
using Comet.Shared.Abstractions;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Shared.Services.Interfaces;
using InvestigationUserRolesResources = Comet.Resources.InvestigateModule.Admin.InvestigationUserRoles.InvestigationUserRoles;
using Comet.Model.InvestigationUserRole;
using System.Reactive.Disposables;
using Syncfusion.Blazor.Grids;
using CommonResources = Comet.Resources.Common.Common;
using Comet.Common.Constants;
using Comet.Services.Interface;

namespace Comet.Application.Investigation.InvestigationUserRole;

public class InvestigationUserRoleViewModel : ViewModelBase
{
    private readonly IInvestigationUserRoleUiService investigationUserRoleUiService;
    private readonly ICometModalUiService cometModalUiService;
    private IEnumerable<InvestigationUserRoleModel> investigationUserRoles;
    private Guid investigationUserRoleId;
    private SfGrid<InvestigationUserRoleModel> tableGrid;
    private InvestigationUserRoleUpdateModel investigationUserRole;
    private EditContext editInvestigationUserRoleContext;
    private readonly CompositeDisposable subscriptionSink = new();

    public InvestigationUserRoleViewModel(IInvestigationUserRoleUiService investigationUserRoleUiService,
        ICometModalUiService cometModalUiService)
    {
        this.investigationUserRoleUiService = investigationUserRoleUiService;
        this.cometModalUiService = cometModalUiService;
        // Starts with an empty update model, so InvestigationUserRole is not null before a delete
        // prompt replaces it.
        investigationUserRole = new InvestigationUserRoleUpdateModel();
    }

    public IEnumerable<InvestigationUserRoleModel> InvestigationUserRoles
    {
        get => investigationUserRoles;
        set => SetValue(ref investigationUserRoles, value);
    }
    
    public Guid InvestigationUserRoleId
    {
        get => investigationUserRoleId;
        set => SetValue(ref investigationUserRoleId, value, propertyName: nameof(InvestigationUserRoleId));
    }
    
    public SfGrid<InvestigationUserRoleModel> TableGrid
    {
        get => tableGrid;
        set => SetValue(ref tableGrid, value);
    }
    
    public InvestigationUserRoleUpdateModel InvestigationUserRole
    {
        get => investigationUserRole;
        set => SetValue(ref investigationUserRole, value);
    }
    
    public EditContext EditInvestigationUserRoleContext
    {
        get => editInvestigationUserRoleContext;
        set => SetValue(ref editInvestigationUserRoleContext, value);
    }
    
    /// <summary>
    /// Returns nothing and assigns nothing: a refreshed list arrives only if the service's stream
    /// pushes it to OnNextUserRoles.
    /// </summary>
    public async Task GetInvestigationUserRoles()
    {
        await investigationUserRoleUiService.LoadInvestigationUserRoles();
    }
    
    public async Task ConfirmDeleteInvestigationUserRole(bool result, Guid id)
    {
        // A declined or dismissed confirmation (false) leaves the role untouched.
        if (result)
        {
            await investigationUserRoleUiService.DeleteInvestigationUserRole(id);
        }
    }
    
    public async Task ShowAddInvestigationUserRoleModal()
    {
        await cometModalUiService.ShowAddInvestigationUserRoleModal();
    }
    
    public async Task ShowEditInvestigationUserRoleModal(Guid investigationUserRoleId)
    {
        await cometModalUiService.ShowEditInvestigationUserRoleModal(investigationUserRoleId);
    }
    
    public async Task ShowDeleteInvestigationUserRoleModal(Guid investigationUserRoleId)
    {
        // The role is fetched first only so its name can appear in the prompt; the delete itself
        // uses the id passed in, not the fetched model.
        InvestigationUserRole = await investigationUserRoleUiService.GetInvestigationUserRole(investigationUserRoleId);
        var result = await cometModalUiService.ConfirmYesNoAsync(
            $"{InvestigationUserRolesResources.DeleteInvestigationRole} {InvestigationUserRole.RoleName}?", 
            InvestigationUserRolesResources.DeleteInvestigationRoleMes);
        await ConfirmDeleteInvestigationUserRole(result, investigationUserRoleId);
    }
    
    public async Task InitAsync()
    {
        // Subscribing before the load means any list the stream pushes during that load already
        // reaches OnNextUserRoles.
        subscriptionSink.Add(investigationUserRoleUiService.InvestigationUserRoles.Subscribe(OnNextUserRoles));
        await investigationUserRoleUiService.LoadInvestigationUserRoles();
    }

    public void SetPageReferences(SfGrid<InvestigationUserRoleModel> tableGrid)
    {
        TableGrid = tableGrid;
    }

    public void OnNextUserRoles(IEnumerable<InvestigationUserRoleModel> incomingInvestigationUserRoles)
    {
        // Replaces the whole collection rather than merging, so each emission is taken as the full
        // current list.
        InvestigationUserRoles = incomingInvestigationUserRoles;
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }
    
    public async Task ToolbarClickHandler()
    {
        // The file name joins fixed text, two resource strings and the local time formatted by
        // FormatConstants.FileDateFormat, so the name carries the export time.
        var exportProperties = new ExcelExportProperties { FileName =
            $"COMETRootApp_{InvestigationUserRolesResources.InvestigationUserRolesName}_{CommonResources.Export}_{DateTime.Now.ToString(FormatConstants.FileDateFormat)}.xlsx" };
        
        // Needs SetPageReferences to have run; while TableGrid is still null this call throws.
        await TableGrid.ExportToExcelAsync(exportProperties);
    }
}
