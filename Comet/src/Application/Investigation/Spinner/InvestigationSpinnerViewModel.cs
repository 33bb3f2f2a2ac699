/*
 * Mirrors the investigation state service's loading stream into a notifying IsLoading property for
 * the spinner. Init subscribes, each emission passes through OnNextState, and Dispose ends the
 * subscription.
 */
using System.Reactive.Disposables;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Shared.Abstractions;

namespace Comet.Application.Investigation.Spinner;

public class InvestigationSpinnerViewModel : ViewModelBase, IDisposable
{
    #region Properties and Members 

    private readonly IInvestigationStateUiService investigationStateUiService;

    private readonly CompositeDisposable subscriptionSink = new();

    private bool isLoading;

    #endregion

    #region Constructors

    public InvestigationSpinnerViewModel(
        IInvestigationStateUiService investigationStateUiService)
        {
        
            this.investigationStateUiService = investigationStateUiService;
        }


    #endregion

    #region Public Properties

    public bool IsLoading
    {
        get => isLoading;
        // The setter is private, so only stream emissions change the value. SetValue raises the
        // notification that redraws the spinner.
        private set => SetValue(ref isLoading, value);
    }

    #endregion

    #region Events

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public void Init()
    {
        // Each Init call adds another subscription to the sink, and all of them are released
        // together in Dispose.
        subscriptionSink.Add(investigationStateUiService.IsLoading.Subscribe(OnNextState));
    }
    
    #endregion

    #region Event Handlers

    public void OnNextState(bool isLoading)
    {
        IsLoading = isLoading;
    }

    #endregion
}
