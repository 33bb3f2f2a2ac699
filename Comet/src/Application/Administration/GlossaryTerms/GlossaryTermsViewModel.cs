/*
 * Backs the glossary term list page: it mirrors the UI service's stream of terms into
 * GlossaryTerms and turns row actions into dialogs or service calls. InitAsync subscribes to the
 * stream, keeping the subscription in a CompositeDisposable that Dispose releases, and then asks
 * the service to load. Add and Edit open the glossary term modal with Guid.Empty or the row's id,
 * Delete asks for confirmation first, and export passes a date-stamped file name to the supplied
 * Excel export service.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.Models.GlossaryTerm;
using Comet.Resources.InvestigateModule.Investigation.Actions;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace Comet.Application.Administration.GlossaryTerms
{
    public class GlossaryTermsViewModel : ViewModelBase
    {
        private readonly IGlossaryTermUiService glossaryTermUiService;
        private readonly ICometModalUiService cometModalUiService;
        private readonly CompositeDisposable subscriptionSink = new();

        private List<GlossaryTermModel> glossaryTerms = new();
        public GlossaryTermsViewModel(
            IGlossaryTermUiService glossaryTermUiService,
            ICometModalUiService cometModalUiService)
        {
            this.glossaryTermUiService = glossaryTermUiService;
            this.cometModalUiService = cometModalUiService;
        }

        public List<GlossaryTermModel> GlossaryTerms
        {
            get => this.glossaryTerms;
            private set => this.SetValue(ref this.glossaryTerms, value);
        }

        public void Dispose()
        {
            this.subscriptionSink.Dispose();
        }

        public async Task InitAsync()
        {
            // The subscription is made before LoadAsync, so OnNextGlossaryTerms is already
            // attached when the load runs.
            this.subscriptionSink.Add(this.glossaryTermUiService.GlossaryTerms.Subscribe(OnNextGlossaryTerms));
            await this.glossaryTermUiService.LoadAsync();
        }

        public async Task ShowAddDialogAsync()
        {
            // Guid.Empty puts the modal's view model into add mode, with a blank model and the add
            // title.
            await this.cometModalUiService.ShowGlossaryTermModal(Guid.Empty);
        }

        public async Task ShowEditDialogAsync(GlossaryTermModel model)
        {
            await this.cometModalUiService.ShowGlossaryTermModal(model.GlossaryTermId);
        }

        public async Task ShowDeleteDialogAsync(GlossaryTermModel model)
        {
            // The message quotes the term between the resource strings, and DeleteAsync runs only
            // if the user confirms.
            if (await this.cometModalUiService.ConfirmYesNoAsync(
                    Actions.DeleteGlossaryTerm,
                    $"{Actions.SureDelete} \"{model.Term}\"? {Actions.ActionUndone}"))
            {
                await this.glossaryTermUiService.DeleteAsync(model.GlossaryTermId);
            }
        }

        public Task ExportToExcelAsync(IExcelExportService excelExportService)
        {
            Syncfusion.Blazor.Grids.ExcelExportProperties ExportProperties = new()
            {
                FileName =
                    $"COMETRootApp_GlossaryTerms_Export_{DateTime.Now:ddMMyy}.xlsx"
            };
            return excelExportService.ExportToExcelAsync(ExportProperties);
        }

        private void OnNextGlossaryTerms(List<GlossaryTermModel> glossaryTerms)
        {
            // A null emission becomes an empty list, so bindings never see null.
            this.GlossaryTerms = glossaryTerms ?? new List<GlossaryTermModel>();
        }
    }
}
