/*
 * Backs the risk matrix severity admin grid. It copies the service's stream of current severities
 * into a bindable list, opens the create, edit and delete dialogs, and passes grid row drops to
 * the service as a reorder. InitAsync must run first: it subscribes to the stream and then asks
 * the service to load, so the loaded list reaches CurrentRiskMatrixSeverities. Deletes and
 * reorders go only to the service, and the list here changes only when the stream pushes again.
 */
using Comet.Model.RiskMatrixSeverity;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Syncfusion.Blazor.Grids;
using System.Collections.Generic;
using System.Reactive.Disposables;

namespace Comet.Application.IncidentManagement.Admin.RiskMatrixSeverity;

public class RiskMatrixSeverityViewModel : ViewModelBase, IDisposable
{
    private readonly IRiskMatrixSeverityUiService riskMatrixSeverityUiService;
    private readonly ICometModalUiService cometModalUiService;
    private readonly IIncidentManagementModalUiService incidentManagementModalUiService;
    private readonly CompositeDisposable subscriptionSink = new();

    private List<RiskMatrixSeverityModel> currentRiskMatrixSeverities;

    public RiskMatrixSeverityViewModel(IRiskMatrixSeverityUiService riskMatrixSeverityUiService,
        ICometModalUiService cometModalUiService, IIncidentManagementModalUiService incidentManagementModalUiService)
    {
        this.incidentManagementModalUiService = incidentManagementModalUiService;
        this.cometModalUiService = cometModalUiService;
        this.riskMatrixSeverityUiService = riskMatrixSeverityUiService;
    }

    public List<RiskMatrixSeverityModel> CurrentRiskMatrixSeverities
    {
        get => currentRiskMatrixSeverities;
        set => this.SetValue(ref currentRiskMatrixSeverities, value);
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public async Task InitAsync()
    {
        // Each call adds another subscription to the sink, and all of them end together in
        // Dispose.
        subscriptionSink.Add(riskMatrixSeverityUiService.CurrentRiskMatrixSeverities.Subscribe(OnNextCurrentRiskMatrixSeverities));
        await riskMatrixSeverityUiService.LoadCurrentRiskMatrixSeveritiesAsync();
    }

    public void OnNextCurrentRiskMatrixSeverities(List<RiskMatrixSeverityModel> incomingCurrentSeverities)
    {
        this.CurrentRiskMatrixSeverities = incomingCurrentSeverities;
    }

    public async Task ShowDeleteDialog(RiskMatrixSeverityModel model)
    {
        // This uses an OK/Cancel confirmation, unlike the yes/no prompt on scores. The delete is
        // sent by id only after OK.
        if (await cometModalUiService.ConfirmOkCancel("Delete Severity", "Are you sure you want to delete this severity?"))
            await riskMatrixSeverityUiService.DeleteRiskMatrixSeverityAsync(model.RiskMatrixSeverityId);
    }

    public async Task ShowCreateDialog()
    {
        // Create opens the same severity definition modal as edit, passing null where edit passes
        // the existing model.
        await incidentManagementModalUiService.ShowSeverityDefinitionModal(null);
    }

    public async Task ShowEditDialog(RiskMatrixSeverityModel model)
    {
        await incidentManagementModalUiService.ShowSeverityDefinitionModal(model);
    }

    /// <summary>
    /// The method is async void so it can serve as a grid event handler. The grid cannot await it,
    /// so the drop finishes before Reorder does.
    /// </summary>
    public async void RowDropHandler(RowDroppedEventArgs<RiskMatrixSeverityModel> args)
    {
        // Only the first dropped record is moved, to args.DropIndex. For example, dropping two
        // rows at index 3 reorders only the first one's id. An empty drop does nothing.
        var selectedRecords = args.Data.ToArray();
        if (selectedRecords.Any())
            await riskMatrixSeverityUiService.Reorder(selectedRecords.FirstOrDefault().RiskMatrixSeverityId, args.DropIndex);
    }
}
