/*
 * Mirrors the current investigation's barrier icon name and barrier control type into bindable
 * properties, and passes requests to toggle a question's considered state on to the expert
 * extension service. Nothing is mirrored until Init subscribes to the investigation stream. Until
 * then BarrierIconName is null and BarrierControlType is empty. Dispose ends the subscription.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.Investigation;
using Comet.Shared.Abstractions;
using System.Reactive.Disposables;

namespace Comet.Application.Investigation.EeSidebar;
public class EEConsiderationsViewModel : ViewModelBase, IDisposable
{ 
    private readonly IExpertExtensionUiService expertExtensionsUiservice;
    private readonly IInvestigationStateUiService investigationStateUiService;
    /// <summary>
    /// Holds the investigation subscription so that Dispose can end it.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();

    public EEConsiderationsViewModel(
        IExpertExtensionUiService expertExtensionsUiservice,
        IInvestigationStateUiService investigationStateUiService)
    {
        this.expertExtensionsUiservice = expertExtensionsUiservice;
        this.investigationStateUiService = investigationStateUiService;
    }


    private string barrierIconName;

    public string BarrierIconName
    {
        get { return barrierIconName; }
        set { barrierIconName = value; OnPropertyChanged(nameof(BarrierIconName)); }
    }

    private string barrierControlType = string.Empty;

    public string BarrierControlType
    {
        get { return barrierControlType; }
        set { barrierControlType = value; OnPropertyChanged(nameof(BarrierControlType)); }
    }

    public void Init()
    {
        // Calling Init more than once adds another subscription, and each one repeats the property
        // updates.
        subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
    }

    public async Task ToggleAnswerConsidered(Guid extensionCategoryQuestionId)
    {
        await expertExtensionsUiservice.ToggleAnswerConsidered(extensionCategoryQuestionId);
    }

    /// <summary>
    /// Each new investigation overwrites both properties. Each setter raises PropertyChanged even
    /// when the value is unchanged.
    /// </summary>
    private void OnNextInvestigation(InvestigationModel investigation)
    {
        BarrierIconName = investigation.BarrierIconName;
        BarrierControlType = investigation.BarrierControlType;
    }
    public void Dispose()
    {
        subscriptionSink?.Dispose();
    }
}
