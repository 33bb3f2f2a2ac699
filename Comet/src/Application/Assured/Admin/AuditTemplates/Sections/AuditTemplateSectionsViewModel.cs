/*
 * Keeps the section list of the current audit template and passes the user's section actions on to
 * the template UI service and the modal service. Init subscribes to two streams. Template updates
 * replace Sections, HasSections and auditTemplateId. Selected-section updates set SelectedSection,
 * which GetSectionCssClass reads to highlight one row. Edit, delete and reorder write through the
 * service and then call LoadTemplateAsync; within this class the list is replaced only when
 * CurrentTemplate emits. Add, edit and reorder rely on auditTemplateId, which is unset until a
 * template has arrived after Init.
 */
using Comet.Application.Assured.Services.Interfaces;
using Comet.Model.AuditTemplate;
using Comet.Model.AuditTemplateSection;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Admin.AuditTemplates.Sections
{
    public class AuditTemplateSectionsViewModel : ViewModelBase, IDisposable
    {
        private readonly IAssuredModalUiService assuredModalUiService;
        private readonly IAuditTemplateUiService auditTemplateUiService;
        /// <summary>
        /// Taken from the latest template emitted; add, edit and reorder use it to target that
        /// template.
        /// </summary>
        private Guid auditTemplateId;

        private bool hasSections;
        private List<AuditTemplateSectionModel> sections;
        /// <summary>
        /// Holds the subscriptions made by Init, so that Dispose ends both of them together.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new();
        private AuditTemplateSectionModel selectedSection;

        public AuditTemplateSectionsViewModel(IAuditTemplateUiService auditTemplateUiService, IAssuredModalUiService assuredModalUiService)
        {
            this.auditTemplateUiService = auditTemplateUiService;
            this.assuredModalUiService = assuredModalUiService;
        }

        public bool HasSections { get => hasSections; set => SetValue(ref hasSections, value); }
        public List<AuditTemplateSectionModel> Sections { get => sections; set => SetValue(ref sections, value); }
        public AuditTemplateSectionModel SelectedSection { get => selectedSection; set => SetValue(ref selectedSection, value, true); }

        public async Task AddNewSectionAsync()
        {
            await assuredModalUiService.ShowAddAuditTemplateSectionModal(auditTemplateId);
        }

        /// <summary>
        /// Nothing happens when the user cancels. On confirm, the reload uses the deleted model's
        /// own AuditTemplateId, not the stored auditTemplateId.
        /// </summary>
        public async void DeleteSectionAsync(AuditTemplateSectionModel model)
        {
            var result = await assuredModalUiService.ConfirmOkCancel($"Delete {model.Name}?", "Are you sure you want to delete this section?");

            if (result)
            {
                await auditTemplateUiService.DeleteAuditTemplateSectionAsync(model.AuditTemplateSectionId);
                await auditTemplateUiService.LoadTemplateAsync(model.AuditTemplateId);
            }
        }

        public void Dispose()
        {
            subscriptionSink?.Dispose();
        }

        public async Task EditSectionAsync(Guid id)
        {
            await assuredModalUiService.ShowEditAuditTemplateSectionModal(id);
            await auditTemplateUiService.LoadTemplateAsync(auditTemplateId);
        }

        public string GetSectionCssClass(Guid auditTemplateSectionId)
        {
            // When no section is selected the left side is null, which never equals a Guid, so
            // every row gets the plain "section" class.
            if (selectedSection?.AuditTemplateSectionId != auditTemplateSectionId)
            {
                return "section";
            }

            return "section section-selected";
        }

        public void Init()
        {
            subscriptionSink.Add(auditTemplateUiService.CurrentTemplate.Subscribe(OnNextTemplate));
            subscriptionSink.Add(auditTemplateUiService.SelectedTemplateSection.Subscribe(OnNextSelectedSection));
        }

        public void OnNextSelectedSection(AuditTemplateSectionModel selectedSection)
        {
            SelectedSection = selectedSection;
        }

        public void OnNextTemplate(AuditTemplateModel auditTemplateModel)
        {
            this.auditTemplateId = auditTemplateModel.AuditTemplateId;
            // A null section collection becomes an empty list, so Any here and the loop in
            // UpdateSectionsOrderAsync do not throw.
            this.Sections = auditTemplateModel.AuditTemplateSections ?? new List<AuditTemplateSectionModel>();
            this.HasSections = Sections.Any();
        }

        public void SelectSection(AuditTemplateSectionModel auditTemplateSectionModel)
        {
            // Selection is not set locally; it goes to the service and comes back through
            // OnNextSelectedSection.
            auditTemplateUiService.SetSelectedSection(auditTemplateSectionModel);
        }

        public async Task UpdateSectionsOrderAsync()
        {
            // Order is rewritten from list position, so Sections must already be in the wanted
            // order; for the list [C, A, B] this gives C=0, A=1, B=2, whatever their old values
            // were.
            for (var i = 0; i < Sections.Count(); i++)
            {
                Sections[i].Order = i;
            }

            await auditTemplateUiService.UpdateOrderOfSectionsAsync(Sections);
            await auditTemplateUiService.LoadTemplateAsync(auditTemplateId);
        }
    }
}
