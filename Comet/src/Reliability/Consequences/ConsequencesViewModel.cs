/*
 * Drives the consequences list page. InitAsync subscribes to the service's Consequences stream
 * before it asks the service to load, so the list arrives through OnNextConsequences rather than
 * as a return value. Add and edit are handed to the reliability modal service. Delete first asks a
 * yes/no question, and after a yes it deletes and reloads. Toolbar actions use the grid passed to
 * SetPageReferences, so that call must come before any toolbar click. Dispose ends the stream
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Common.Constants;
using Comet.Model.Consequence;
using Comet.Reliability.Services.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using ConsequencesLabels = Comet.Resources.InvestigateModule.Admin.Consequences.Consequences;
using CommonLabels = Comet.Resources.Common.Common;

namespace Comet.Reliability.Consequences;

public class ConsequencesViewModel : ViewModelBase
{
    private readonly IConsequencesUiService consequencesUiService;
    private readonly ICometModalUiService cometModalUiService;
    private readonly IReliabilityModalUiService reliabilityModalUiService;

    /// <summary>
    /// Collects the subscriptions made in InitAsync so that Dispose can end them together.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();

    private IEnumerable<ConsequenceModel> consequences;
    private Guid consequenceId;
    private EditContext editConsequenceContext;
    private SfGrid<ConsequenceModel> tableGrid;
    private bool consequencesIsLoaded;
    /// <summary>
    /// Filled in with the list label, the export label and the current date; ToolbarClickHandler
    /// then appends ".xlsx".
    /// </summary>
    private const string ExportTemplate = "COMETRootApp_{0}_{1}_{2}";

    public ConsequencesViewModel(
        IConsequencesUiService consequencesUiService, 
        IReliabilityModalUiService reliabilityModalUiService,
        ICometModalUiService cometModalUiService)
    {
        this.consequencesUiService = consequencesUiService;
        this.reliabilityModalUiService = reliabilityModalUiService;
        this.cometModalUiService = cometModalUiService;
    }

    public IEnumerable<ConsequenceModel> Consequences
    {
        get => consequences;
        set => SetValue(ref consequences, value, true);
    }

    public Guid ConsequenceId
    {
        get => consequenceId;
        set => SetValue(ref consequenceId, value);
    }

    public EditContext EditConsequenceContext
    {
        get => editConsequenceContext;
        set => SetValue(ref editConsequenceContext, value, true);
    }

    public SfGrid<ConsequenceModel> TableGrid
    {
        get => tableGrid;
        set => SetValue(ref tableGrid, value, true);
    }

    public bool ConsequencesIsLoaded
    {
        get => consequencesIsLoaded;
        set => SetValue(ref consequencesIsLoaded, value);
    }

    /// <summary>
    /// Returns no data; the loaded list reaches this view model only through the subscription made
    /// in InitAsync.
    /// </summary>
    public async Task GetConsequences()
    {
        await consequencesUiService.LoadConsequences();
    }

    public async Task ShowAddConsequenceModal()
    {
        await reliabilityModalUiService.ShowAddConsequenceModal();
    }

    public async Task ShowEditConsequenceModal(Guid consequenceId)
    {
        await reliabilityModalUiService.ShowEditConsequenceModal(consequenceId);
    }

    public async Task ShowDeleteConsequenceModal(Guid consequenceId)
    {
        // The consequence is fetched here only so its name can appear in the confirmation title.
        var consequence = await consequencesUiService.GetConsequenceById(consequenceId);
        var deleteConfirmationResult =
            await cometModalUiService.ConfirmYesNoAsync(ConsequencesLabels.DeleteConsequence + " " + consequence.Name + "?",
                ConsequencesLabels.DeleteConsequenceMes);

        await ConfirmDeleteConsequence(deleteConfirmationResult, consequenceId);
    }

    /// <summary>
    /// A false result does nothing. After a delete, the reload pushes the updated list through the
    /// stream.
    /// </summary>
    public async Task ConfirmDeleteConsequence(bool result, Guid id)
    {
        if (result)
        {
            await consequencesUiService.DeleteConsequence(id);
            await GetConsequences();
        }
    }

    public async Task InitAsync()
    {
        // The subscription is added before the load is requested, so results the load publishes
        // reach OnNextConsequences.
        subscriptionSink.Add(consequencesUiService.Consequences.Subscribe(OnNextConsequences));
        await GetConsequences();
    }

    public void SetPageReferences(SfGrid<ConsequenceModel> tableGrid)
    {
        TableGrid = tableGrid;
    }
    
    public void OnNextConsequences(IEnumerable<ConsequenceModel> incomingConsequences)
    {
        Consequences = incomingConsequences;
        // True only when the list has at least one item, so a null or empty list both give false.
        // The flag means "has rows", not "load finished".
        ConsequencesIsLoaded = Consequences?.Any() == true;
    }

    public async Task ToolbarClickHandler(ClickEventArgs args)
    {
        // Item ids are matched as exact strings, and any other id is ignored.
        if (args.Item.Id == "Columns")
        {
            await TableGrid.OpenColumnChooserAsync();
        }
        else if (args.Item.Id == "ExcelExport")
        {
            // For example, with labels "Consequences" and "Export" and a date text D, the file is
            // named COMETRootApp_Consequences_Export_D.xlsx.
            var exportProperties = new ExcelExportProperties
            {
                FileName = $"{string.Format(ExportTemplate, ConsequencesLabels.ConsequencesName, CommonLabels.Export, DateTime.Now.ToString(FormatConstants.FileDateFormat))}.xlsx"
            };
            await TableGrid.ExportToExcelAsync(exportProperties);
        }
    }

    /// <summary>
    /// Ends the stream subscription so that OnNextConsequences stops receiving lists.
    /// </summary>
    public void Dispose()
    {
        subscriptionSink.Dispose();
    }
}
