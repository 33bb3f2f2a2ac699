/*
 * A view model for a modal that creates or edits one risk matrix score. It starts with a blank
 * model bound to an EditContext. InitAsync either keeps that blank model for a new score or loads
 * the stored score and rebinds the form to it. Save validates the form and then updates or creates
 * the score through the UI service, depending on IsEdit. After that it closes the dialog reference
 * that InitAsync stored, so InitAsync must run before Save. When the Investigate setting is off,
 * opening the minimum-required-action dropdown disables one of its items through a JavaScript
 * call.
 */
using Comet.Common.Constants;
using Comet.Common.Enums;
using Comet.Common.Helpers;
using Comet.Common.Settings;
using Comet.Model.RiskMatrixScore;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;
using System;
using System.Linq;
using System.Net.Http;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Comet.Application.IncidentManagement.RamScoreModal
{
    public class RamScoreModalViewModel : ViewModelBase
    {
        private readonly IRiskMatrixScoreUiService riskMatrixScoreUiService;
        private readonly IJSRuntime jsRuntime;
        private Microsoft.AspNetCore.Components.Forms.EditContext editContext;
        private RiskMatrixScoreModel riskMatrixScore;
        private DialogSystem.ModalDialogReference modalDialogReference;
        private bool isEdit;
        private bool isLoading;
        private readonly CompositeDisposable subscriptionSink = new();

        public RamScoreModalViewModel(IRiskMatrixScoreUiService riskMatrixScoreUiService, IOptionsMonitor<CometSettings> cometSettings, IJSRuntime jsRuntime)
        {
            this.riskMatrixScoreUiService = riskMatrixScoreUiService;
            this.jsRuntime = jsRuntime;
            // The blank model and its EditContext let the form render before InitAsync finishes.
            // In create mode they are the instances that get saved.
            RiskMatrixScore = new();
            EditContext = new EditContext(RiskMatrixScore);
            // The setting is read once from CurrentValue, so a later settings change does not
            // affect an existing instance.
            HasInvestigate = cometSettings.CurrentValue.Investigate;        
        }

        public EditContext EditContext { get => editContext; set => SetValue(ref editContext, value); }
        public RiskMatrixScoreModel RiskMatrixScore { get => riskMatrixScore; set => SetValue(ref riskMatrixScore, value); }
        public bool IsEdit { get => isEdit; set => SetValue(ref isEdit, value); }
        public bool IsLoading { get => isLoading; set => SetValue(ref isLoading, value); }
        public bool HasInvestigate { get; }

        public void Dispose()
        {
            subscriptionSink?.Dispose();
        }

        public async Task InitAsync(Guid RAMScoreId, DialogSystem.ModalDialogReference modalDialogReference)
        {
            this.modalDialogReference = modalDialogReference;
            IsLoading = true;
            // Guid.Empty means create a new score, and any other id means load and edit that
            // score.
            IsEdit = RAMScoreId != Guid.Empty;
            if (IsEdit)
            {
                RiskMatrixScore = await riskMatrixScoreUiService.GetScoreAsync(RAMScoreId);
                // An EditContext stays tied to the model it was built with. Without this rebuild,
                // validation and field tracking would still point at the discarded blank model.
                EditContext = new EditContext(RiskMatrixScore);
            }

            IsLoading = false;
        }

        public async Task Save()
        {
            // A failed validation returns before any service call, so nothing is saved and the
            // dialog stays open.
            if (!EditContext.Validate())
            {
                return;
            }

            if (IsEdit)
            {
                await riskMatrixScoreUiService.UpdateScoreAsync(RiskMatrixScore.RiskMatrixScoreId, RiskMatrixScore);
            }
            else
            {
                await riskMatrixScoreUiService.CreateScoreAsync(RiskMatrixScore);
            }
            
            // The dialog closes only after the awaited create or update completes. If that call
            // throws, the exception propagates and the dialog stays open.
            modalDialogReference.Close();
        }

        public async Task MinimumRequiredActionDropdownOpened()
        {
            if (!HasInvestigate)
            {
                // FindIndex gives the item's position in the constant list, or -1 if no entry has
                // that key. That position is what gets passed to the script.
                var index = MinimumRequiredActionConstant.GetValuesAndDescriptionsToList.ToList().FindIndex(x => x.Key == "CreateCometFull");
                await jsRuntime.InvokeVoidAsync("disableDropdownListItems", "e-minimum-required-action-dropdown", new int[] { index });
            }
        }
    }
}
