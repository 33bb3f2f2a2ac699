/*
 * Loads all glossary terms once through the UI service and exposes them, with a loaded flag, to
 * the table component.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Microsoft.JSInterop;
using Comet.Shared.Abstractions;
using Comet.Model.Models.GlossaryTerm;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.Shared.HelpGlossaryTerms
{
    public class HelpGlossaryTermsTableViewModel : ViewModelBase
    {
        private readonly IGlossaryTermUiService glossaryTermUiService;

        private IEnumerable<GlossaryTermModel> glossaryTerms;

        private bool glossaryTermsLoaded;

        public HelpGlossaryTermsTableViewModel(IGlossaryTermUiService glossaryTermUiService)
        {
            this.glossaryTermUiService = glossaryTermUiService;
        }

        public IEnumerable<GlossaryTermModel> GlossaryTerms
        {
            get => glossaryTerms;
            set => SetValue(ref glossaryTerms, value, true);
        }

        public bool GlossaryTermsLoaded
        {
            get => glossaryTermsLoaded;
            set => SetValue(ref glossaryTermsLoaded, value);
        }

        public async Task InitAsync()
        {
            GlossaryTerms = await glossaryTermUiService.GetAllAsync();

            // The loaded flag only means the service returned a non-null sequence, so an empty
            // sequence still sets it true. The root-cause documents table differs because it also
            // requires at least one item.
            GlossaryTermsLoaded = GlossaryTerms != null;
        }
    }
}
