/*
 * Edits audit templates, their sections and their section questions. Three observables publish the
 * current template, the selected question and the selected section. LoadTemplateAsync, the two
 * selection setters, ReloadSelectedQuestion and ClearSelections return no data, so their effect
 * has to surface through those observables or other members. The remaining methods create, fetch,
 * update, reorder, clone, archive and delete.
 */
using Comet.Model.AuditTemplate;
using Comet.Model.AuditTemplateSection;
using Comet.Model.AuditTemplateSectionQuestion;
using Comet.Model.Models.AuditTemplate;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Services.Interfaces
{
    public interface IAuditTemplateUiService : IUiService
    {
        IObservable<AuditTemplateModel> CurrentTemplate { get; }
        IObservable<AuditTemplateSectionQuestionModel> SelectedQuestion { get; }
        IObservable<AuditTemplateSectionModel> SelectedTemplateSection { get; }

        /// <summary>
        /// Takes only a name and a section Guid and returns the created question model.
        /// </summary>
        Task<AuditTemplateSectionQuestionModel> AddSectionQuestionAsync(string sectionQuestionName, Guid auditTemplateSectionId);
        Task CreateAuditTemplateAsync(AuditTemplateModel auditTemplateModel);
        Task CreateTemplateSectionAsync(AuditTemplateSectionModel model);
        /// <summary>
        /// Deleting, toggling archive and cloning each return a template list rather than the
        /// single affected template.
        /// </summary>
        Task<List<AuditTemplateModel>> DeleteAuditTemplateAsync(Guid id);
        Task<List<AuditTemplateModel>> ToggleTemplateArchived(Guid templateId);
        Task DeleteAuditTemplateSectionAsync(Guid auditTemplateSectionId);
        Task DeleteSectionQuestion(Guid id);
        Task<AuditTemplateSectionQuestionModel> GetQuestionAsync(Guid questionId);
        Task<AuditTemplateSectionModel> GetSectionAsync(Guid sectionId);
        Task LoadTemplateAsync(Guid templateId);
        void SetSelectedQuestion(AuditTemplateSectionQuestionModel auditTemplateSectionQuestionModel);
        void SetSelectedSection(AuditTemplateSectionModel auditTemplateSectionModel);
        Task UpdateAuditTemplateAsync(AuditTemplateModel model);
        /// <summary>
        /// Reordering takes whole lists of questions or sections rather than single positions.
        /// </summary>
        Task UpdateOrderOfSectionQuestionsAsync(List<AuditTemplateSectionQuestionModel> sections);
        Task UpdateOrderOfSectionsAsync(List<AuditTemplateSectionModel> sections);
        Task UpdateSectionQuestionAsync(AuditTemplateSectionQuestionModel model);
        Task UpdateTemplateSectionAsync(AuditTemplateSectionModel model);
        Task<List<AuditTemplateModel>> CloneTemplate(CloneTemplateModel cloneTemplateModel);
        /// <summary>
        /// This check yields only a bool, whereas CheckIfTemplateInUse returns a
        /// CheckTemplateInUseModel.
        /// </summary>
        Task<bool> CheckIfTemplateNameExists(string name);
        Task<AuditTemplateModel> GetAuditTemplateById(Guid id);
        void ClearSelections();
        Task<CheckTemplateInUseModel> CheckIfTemplateInUse(Guid id);
        Task ReloadSelectedQuestion(Guid questionId);
        Task<List<AuditTemplateModel>> GetArchivedAuditTemplates();
        Task<List<AuditTemplateModel>> GetAuditTemplates();
    }
}
