/*
 * Holds the SID grid page state for one investigation. InitAsync subscribes to the shared state
 * service's current-investigation and evidence-mode streams and then asks the service to load.
 * Emissions for the requested investigation are copied into counts and flags. Every property
 * setter goes through SetValue, which raises the notifications the page re-renders on. The modal
 * commands reuse the id taken from the last accepted investigation. Dispose ends both
 * subscriptions.
 */
#region

using System;
using System.Linq;
using System.Net.Http;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common.Constants;
using Comet.Common.Settings;
using Comet.Model.InvestigationDocument;
using Comet.Model.InvestigationEvent;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Microsoft.Extensions.Options;

#endregion

namespace Comet.Application.Investigation.SidGrid;

public class SidGridViewModel : ViewModelBase, IDisposable
{
    #region Properties and Members

    private readonly ICometModalUiService cometModalUiService;

    private readonly IInvestigationStateUiService investigationStateUiService;

    private readonly INavigationUiService navigationUiService;

    private bool evidenceMode;

    private bool hasInvestigation;

    /// <summary>
    /// Set only when an investigation is accepted, and read by the three modal commands; it holds
    /// the default value before then.
    /// </summary>
    private Guid investigationId;
    
    private string investigationName;

    private bool isClosed;

    private bool isArchived;
    
    private bool isDeleted;

    private int noAttachments;

    private int noBarriers;

    private int noChanges;

    private int noCometFactors;

    private int noData;

    private int noDataCFs;

    private int noEventCFs;

    private int noEvents;

    private int noImages;

    private int noTasks;

    private int noTiles;

    private string sidType;
    
    private string barrierButtonLabel;
    
    private string barrierIconName;
    
    private bool cometCompanionShown;

    /// <summary>
    /// Collects the stream subscriptions so that a single Dispose detaches them all.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();

    #endregion

    #region Constructors

    public SidGridViewModel(
        IInvestigationStateUiService investigationStateUiService,
        ICometModalUiService cometModalUiService,
        INavigationUiService navigationUiService,
        IOptionsMonitor<CometSettings> cometSetings)
    {
        this.investigationStateUiService = investigationStateUiService;
        this.cometModalUiService = cometModalUiService;
        this.navigationUiService = navigationUiService;

        // The companion flag is read once from the settings snapshot. A later settings change does
        // not update it unless the property is set.
        cometCompanionShown = cometSetings.CurrentValue.CometCompanion;
    }

    #endregion

    #region Public Properties

    public bool IsClosed
    {
        get => isClosed;
        set => SetValue(ref isClosed, value);
    }
    
    public bool IsArchived
    {
        get => isArchived;
        set => SetValue(ref isArchived, value);
    }
    
    public bool IsDeleted
    {
        get => isDeleted;
        set => SetValue(ref isDeleted, value);
    }

    public bool EvidenceMode
    {
        get => evidenceMode;
        set => SetValue(ref evidenceMode, value);
    }

    public bool HasInvestigation
    {
        get => hasInvestigation;
        set => SetValue(ref hasInvestigation, value);
    }

    public string InvestigationName
    {
        get => investigationName;
        set => SetValue(ref investigationName, value);
    }

    public int NoAttachments
    {
        get => noAttachments;
        set => SetValue(ref noAttachments, value);
    }

    public int NoBarriers
    {
        get => noBarriers;
        set => SetValue(ref noBarriers, value);
    }

    public int NoChanges
    {
        get => noChanges;
        set => SetValue(ref noChanges, value);
    }

    public int NoCometFactors
    {
        get => noCometFactors;
        set => SetValue(ref noCometFactors, value);
    }

    public int NoImages
    {
        get => noImages;
        set => SetValue(ref noImages, value);
    }

    public int NoTasks
    {
        get => noTasks;
        set => SetValue(ref noTasks, value);
    }

    public int NoTiles
    {
        get => noTiles;
        set => SetValue(ref noTiles, value);
    }

    public string SidType
    {
        get => sidType;
        set => SetValue(ref sidType, value);
    }

    public string BarrierButtonLabel
    {
        get => barrierButtonLabel;
        set => SetValue(ref barrierButtonLabel, value);
    }    
    
    public string BarrierIconName
    {
        get => barrierIconName;
        set => SetValue(ref barrierIconName, value);
    }

    #endregion

    #region Private Properties

    /// <summary>
    /// These counters exist only to derive NoCometFactors and NoTiles; the page does not bind to
    /// them.
    /// </summary>
    private int NoData
    {
        get => noData;
        set => SetValue(ref noData, value);
    }

    private int NoDataCFs
    {
        get => noDataCFs;
        set => SetValue(ref noDataCFs, value);
    }

    private int NoEventCFs
    {
        get => noEventCFs;
        set => SetValue(ref noEventCFs, value);
    }

    private int NoEvents
    {
        get => noEvents;
        set => SetValue(ref noEvents, value);
    }

    public bool CometCompanionShown
    {
        get => cometCompanionShown;
        set => SetValue(ref cometCompanionShown, value);
    }

    #endregion

    #region Events

    public void Dispose()
    {
        subscriptionSink?.Dispose();
    }

    public async Task InitAsync(Guid investigationId)
    {
        // The null-conditional comparison drops null emissions as well as emissions for other
        // investigations, so OnNextInvestigation never receives null.
        subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Where(i => i?.InvestigationId == investigationId).Subscribe(OnNextInvestigation));
        subscriptionSink.Add(investigationStateUiService.IsEvidenceMode.Subscribe(OnNextEvidenceMode));
        
        // Subscriptions are made before loading so that the emission caused by this call is
        // observed.
        await investigationStateUiService.InitAsync(investigationId);
    }
    
    public async Task ShowBarriersModalAsync()
    {
        await cometModalUiService.ShowInvestigationBarriersModal(investigationId);
    }
    
    public async Task ShowChangesModalAsync()
    {
        await cometModalUiService.ShowInvestigationChangesModal(investigationId);
    }
    
    public async Task ShowTasksModalAsync()
    {
        await cometModalUiService.ShowInvestigationTasksModal(investigationId);
    }

    #endregion

    #region Event Handlers

    private void OnNextEvidenceMode(bool isEvidenceMode)
    {
        EvidenceMode = isEvidenceMode;
    }

    private void OnNextInvestigation(Comet.Model.Investigation.InvestigationModel investigation)
    {
        // For a Comet60 investigation that has at least one finding, the page navigates to root
        // cause analysis and leaves its state untouched. Null findings make the check false, so
        // processing continues.
        if (investigation.IsComet60)
        {
            if (investigation.Findings?.Any() == true)
            {
                navigationUiService.NavigateToRootCauseAnalysis(investigation.InvestigationId, false);
                return;
            }
        }
        
        investigationId = investigation.InvestigationId;
        InvestigationName = investigation.Name;
        NoTasks = investigation.InvestigationTasks.Count;
        NoAttachments = investigation.InvestigationDocuments.Count;
        // The match ignores case, because the document name is lowercased before it is compared
        // with each entry in ImageConstant.ImageTypes.
        NoImages = investigation.InvestigationDocuments.Count(doc =>
                   ImageConstant.ImageTypes.Any(ext => doc.Name.ToLower().EndsWith(ext)));
        NoBarriers = investigation.InvestigationBarriers.Count;
        NoChanges = investigation.InvestigationChanges.Count;
        // Incident events are excluded from the event count.
        NoEvents = investigation.InvestigationEvents.Count(x => !x.IsIncident);
        NoData = investigation.InvestigationEvents.Sum(x => x.InvestigationEventDatas.Count);
        // Any factor flag that has a value counts, whether it is true or false. Data items are
        // summed over all events, including incident events.
        NoEventCFs = investigation.InvestigationEvents.Count(x => x.IsCometFactor.HasValue && !x.IsIncident);
        NoDataCFs = investigation.InvestigationEvents.Sum(x =>
            x.InvestigationEventDatas.Count(y => y.IsCometFactor.HasValue));
        // Example: 2 flagged non-incident events and 3 flagged data items give 5 factors; 4
        // non-incident events and 6 data items give 10 tiles.
        NoCometFactors = NoEventCFs + NoDataCFs;
        NoTiles = NoEvents + NoData;
        SidType = investigation.SIDType;
        // Set after SidType, so when the content area first appears it already knows whether to
        // show the chart or the events view.
        HasInvestigation = true;
        BarrierButtonLabel = investigation.BarrierButtonLabel;
        BarrierIconName = investigation.BarrierIconName;
        IsClosed = investigation.IsClosed;
        IsArchived = investigation.Archived;
        IsDeleted = investigation.IsDeleted;
    }

    #endregion
}
