/*
 * Shared state for investigation tiles: a description character counter, edit mode, evidence mode
 * and barrier details of the current investigation. Derived classes call Init, which subscribes to
 * the evidence-mode and current-investigation streams and reads the HumanFactors switch. Each
 * stream value is copied into bindable properties through SetValue. The subscriptions are held in
 * SubscriptionSink until Dispose.
 */
using System.Reactive.Disposables;
using Comet.Common.Settings;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Services.Interface;
using Microsoft.Extensions.Options;
using Comet.Shared.Abstractions;
using Comet.Model.Investigation;

namespace Comet.Application.ViewModels
{
    /// <summary>
    /// Abstract class, base class for the investigation tile view models.
    /// </summary>
    public abstract class InvestigationTileViewModelBase : ViewModelBase, IDisposable
    {
        private int charsLeft;
        private bool isEdit;
        private bool isEvidenceMode;
        private bool isHumanFactorsEnabled;
        private string barrierIconName;
        private string barrierControlType;
        private bool isReadOnly;
        private Guid investigationId;

        /// <summary>
        /// Derived classes may add their own subscriptions, and disposing the sink ends them
        /// together with the two added in Init.
        /// </summary>
        protected readonly CompositeDisposable SubscriptionSink = new CompositeDisposable();

        protected InvestigationTileViewModelBase(
            IInvestigationStateUiService investigationStateUiService,
            IOptionsMonitor<CometSettings> cometSettings,
            ICometModalUiService cometModalUiService)
        {
            InvestigationStateUiService = investigationStateUiService;
            CometSettings = cometSettings;
            CometModalUiService = cometModalUiService;
        }

        /// <summary>
        /// The remaining characters left for the description.
        /// </summary>
        public int CharsLeft
        {
            get => charsLeft;
            set => SetValue(ref charsLeft, value);
        }

        /// <summary>
        /// Whether or not the description is in edit mode
        /// </summary>
        public bool IsEdit
        {
            get => isEdit;
            set => SetValue(ref isEdit, value);
        }

        public bool IsEvidenceMode 
        {
            get => isEvidenceMode;
            set => SetValue(ref isEvidenceMode, value);
        }

        public bool IsHumanFactorsEnabled 
        {
            get => isHumanFactorsEnabled;
            set => SetValue(ref isHumanFactorsEnabled, value);
        }

        public string BarrierIconName
        {
            get => barrierIconName;
            set => SetValue(ref barrierIconName, value);
        }

        public string BarrierControlType
        {
            get => barrierControlType;
            set => SetValue(ref barrierControlType, value);
        }

        public bool IsReadOnly
        {
            get => isReadOnly;
            set => SetValue(ref isReadOnly, value);
        }

        public Guid InvestigationId
        {
            get => investigationId;
            set => SetValue(ref investigationId, value);
        }

        protected ICometModalUiService CometModalUiService { get; }

        protected IOptionsMonitor<CometSettings> CometSettings { get; }

        /// <summary>
        /// Maximum amount of characters allowed for description.
        /// </summary>
        public abstract int Limit { get; }

        protected IInvestigationStateUiService InvestigationStateUiService { get; }

        /// <summary>
        /// Cleanup any subscriptions once this class is no longer needed.
        /// </summary>
        public void Dispose()
        {
            SubscriptionSink?.Dispose();
        }

        /// <summary>
        /// Sets the edit mode and, when editing, updates the characters left for the description.
        /// </summary>
        public void SetEditModeBase(bool isEditMode, string description)
        {
            IsEdit = isEditMode;
            
            // CharsLeft is refreshed only when entering edit mode; leaving it keeps the last
            // count.
            if (isEditMode)
            {
                UpdateCharsLeft(description);
            }
        }

        /// <summary>
        /// Updates the amount of characters left to the limit.
        /// </summary>
        public void UpdateCharsLeft(string description)
        {
            // With Limit 200 and a 150-character description this gives 50; a description longer
            // than Limit gives a negative count, and a null description throws a
            // NullReferenceException.
            CharsLeft = Limit - description.Length;
        }

        protected virtual void Init()
        {
            // Each call to Init adds another pair of subscriptions, so calling it twice makes each
            // handler run twice per value.
            SubscriptionSink.Add(InvestigationStateUiService.IsEvidenceMode.Subscribe(OnNextEvidenceMode));
            SubscriptionSink.Add(InvestigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
            
            // HumanFactors is read from CurrentValue once per Init, so later setting changes are
            // not picked up.
            IsHumanFactorsEnabled = CometSettings.CurrentValue.HumanFactors;
        }

        private void OnNextEvidenceMode(bool isEvidenceMode)
        {
            IsEvidenceMode = isEvidenceMode;
        }

        private void OnNextInvestigation(InvestigationModel investigation)
        {
            // Only the id and barrier fields come from the investigation; IsReadOnly is left for
            // derived classes to set.
            InvestigationId = investigation.InvestigationId;
            BarrierIconName = investigation.BarrierIconName;
            BarrierControlType = investigation.BarrierControlType;
        }
    }
}
