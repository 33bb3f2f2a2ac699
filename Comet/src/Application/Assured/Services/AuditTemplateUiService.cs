/*
 * Holds the editing state of one audit template: the loaded template, the selected section and the
 * selected question. Each is also pushed into a ReplaySubject of size one, so late subscribers
 * still get the latest value. Most mutating calls send a REST request and then call
 * LoadTemplateAsync. That method republishes the template and finds the earlier selections again
 * by id, falling back to the first section and its first question. Methods that reload through
 * currentTemplate need LoadTemplateAsync or CreateAuditTemplateAsync to have run first. Listing,
 * cloning, archiving and lookups pass straight through to the REST service.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Model.AuditTemplate;
using Comet.Model.AuditTemplateSection;
using Comet.Model.AuditTemplateSectionQuestion;
using Comet.Model.AuditTemplateSectionQuestionDocument;
using Comet.Model.Models.AuditTemplate;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.Assured.Services;

public class AuditTemplateUiService : IAuditTemplateUiService, IUiService
{
    private readonly IAuditTemplateRestService auditTemplateRestService;
    private readonly IAuditTemplateSectionQuestionRestService auditTemplateSectionQuestionRestService;
    private readonly IAuditTemplateSectionQuestionDocumentRestService auditTemplateSectionQuestionDocumentRestService;
    private readonly IAuditTemplateSectionRestService templateSectionRestService;
    private readonly IToastUiService toastUiService;

    /// <summary>
    /// Set by LoadTemplateAsync, and overwritten with null when a load returns nothing. Methods
    /// that read currentTemplate.AuditTemplateId need it to be non-null.
    /// </summary>
    private AuditTemplateModel currentTemplate;

    /// <summary>
    /// Private copies of the selections. After a reload, LoadTemplateAsync and SetSelectedSection
    /// use them to find the same section or question again by id.
    /// </summary>
    private AuditTemplateSectionQuestionModel selectedQuestion;
    private AuditTemplateSectionModel selectedSection;


    /// <summary>
    /// With a buffer of one, a subscriber receives the most recent value as soon as it subscribes,
    /// then each later value.
    /// </summary>
    private readonly ReplaySubject<AuditTemplateModel> currentTemplateModelSubject = new(1);
    private readonly ReplaySubject<AuditTemplateSectionQuestionModel> selectedQuestionSubject = new(1);
    private readonly ReplaySubject<AuditTemplateSectionModel> selectedSectionSubject = new(1);


    public AuditTemplateUiService(IAuditTemplateRestService auditTemplateRestRestService,
        IAuditTemplateSectionRestService templateSectionRestService,
        IAuditTemplateSectionQuestionRestService auditTemplateSectionQuestionRestService,
        IAuditTemplateSectionQuestionDocumentRestService auditTemplateSectionQuestionDocumentRestService,IToastUiService toastUiService)
    {
        this.auditTemplateRestService = auditTemplateRestRestService;
        this.templateSectionRestService = templateSectionRestService;
        this.auditTemplateSectionQuestionRestService = auditTemplateSectionQuestionRestService;
        this.auditTemplateSectionQuestionDocumentRestService = auditTemplateSectionQuestionDocumentRestService;
        this.toastUiService = toastUiService;
    }

    public IObservable<AuditTemplateModel> CurrentTemplate => currentTemplateModelSubject.AsObservable();

    public IObservable<AuditTemplateSectionQuestionModel> SelectedQuestion => selectedQuestionSubject.AsObservable();

    public IObservable<AuditTemplateSectionModel> SelectedTemplateSection => selectedSectionSubject.AsObservable();


    public async Task<AuditTemplateSectionQuestionModel> AddSectionQuestionAsync(string sectionQuestionName, Guid auditTemplateSectionId)
    {
        var question = new AuditTemplateSectionQuestionModel
        {
            AuditTemplateSectionId = auditTemplateSectionId,
            Name = sectionQuestionName
        };
        
        // The request model is replaced by the server's response. The new question is stored as
        // selected before the reload, but SetSelectedSection looks for it only inside the section
        // the reload selects. If that is a different section, the first question of that section
        // is selected instead.
        question = await auditTemplateSectionQuestionRestService.PostAsync(question);
        if (question != null)
        {
            this.selectedQuestion = question;
            await LoadTemplateAsync(this.currentTemplate.AuditTemplateId);
            
            toastUiService.ShowSuccess("Success", "Question created");
        }

        return question;
    }

    /// <summary>
    ///     Create Audit Template
    /// </summary>
    public async Task CreateAuditTemplateAsync(AuditTemplateModel auditTemplateModel)
    {
        // The template id is generated on the client before posting, so the server receives a
        // non-empty id.
        auditTemplateModel.AuditTemplateId = Guid.NewGuid();

        var response = await auditTemplateRestService.PostAsync(auditTemplateModel);

        if (response != null)
        {
            toastUiService.ShowSuccess("Success","Template created");
            // LoadTemplateAsync has already published a first section and question.
            // ClearSelections then pushes null to both subjects, so subscribers end with nothing
            // selected while the private fields keep their values.
            await LoadTemplateAsync(response.AuditTemplateId);
            ClearSelections();
        }
        else
        {
            toastUiService.ShowError("Warning", "Audit template could not be created, please try again or contact your administrator.");
        }
    }

    public async Task CreateTemplateSectionAsync(AuditTemplateSectionModel model)
    {
        var createdSection = await templateSectionRestService.PostAsync(model);

        if (createdSection != null)
        {
            // Setting selectedSection before the reload makes LoadTemplateAsync select the newly
            // created section by id.
            selectedSection = createdSection;
            await LoadTemplateAsync(createdSection.AuditTemplateId);
            toastUiService.ShowSuccess("Success", "Secction created");
        }
    }

    public async Task<List<AuditTemplateModel>> DeleteAuditTemplateAsync(Guid id)
    {
	    // The usage check runs first. When the template is in use, nothing is deleted, a warning
	    // is shown, and the template list from the check result is returned in place of the delete
	    // response.
	    var inUseModel = await this.CheckIfTemplateInUse(id);

	    if (inUseModel.InUse)
	    {
		    toastUiService.ShowWarning("Warning", "Audit Template could not be deleted as it is currently in use within audits");
		    return inUseModel.AuditTemplates;
	    }
	    
	    
	    return await auditTemplateRestService.DeleteAsync(id);
    }

    public async Task<List<AuditTemplateModel>> ToggleTemplateArchived(Guid templateId)
    {
	    var archivedResponse = await auditTemplateRestService.ToggleTemplateArchived(templateId);

	    return archivedResponse;
    }

    public async Task DeleteAuditTemplateSectionAsync(Guid auditTemplateSectionId)
    {
        await templateSectionRestService.DeleteAsync(auditTemplateSectionId);

        // Both selections are cleared so the reload does not look for the deleted section. It
        // falls back to the first remaining section and that section's first question.
        selectedSection = null;
        selectedQuestion = null;

        await LoadTemplateAsync(currentTemplate.AuditTemplateId);
    }

    public async Task DeleteSectionQuestion(Guid id)
    {
        await auditTemplateSectionQuestionRestService.DeleteAsync(id);

        // Only the question is cleared, so the reload keeps the same section by id and selects
        // that section's first question.
        selectedQuestion = null;

        await LoadTemplateAsync(currentTemplate.AuditTemplateId);
    }

    public async Task<AuditTemplateSectionQuestionModel> GetQuestionAsync(Guid questionId)
    {
        return await auditTemplateSectionQuestionRestService.GetByIdAsync(questionId);
    }

    public async Task<AuditTemplateSectionModel> GetSectionAsync(Guid sectionId)
    {
        return await templateSectionRestService.GetByIdAsync(sectionId);
    }

    /// <summary>
    /// Publishes the fetched template, then reselects the earlier section if it still exists by id.
    /// Otherwise it selects the first section, or null when there are no sections. For example, if
    /// the selected section was removed, the first remaining section is chosen, and
    /// SetSelectedSection then picks its question. When the fetch returns null, nothing is
    /// published.
    /// </summary>
    public async Task LoadTemplateAsync(Guid templateId)
    {
        currentTemplate = await auditTemplateRestService.GetByIdAsync(templateId);

        if (currentTemplate != null)
        {
            currentTemplateModelSubject.OnNext(currentTemplate);

            if (selectedSection != null)
            {
                var matchingSection = currentTemplate.AuditTemplateSections
                    .FirstOrDefault(e => e.AuditTemplateSectionId == selectedSection.AuditTemplateSectionId);
                if (matchingSection != null)
                {
                    SetSelectedSection(matchingSection);
                    return;
                }
            }

            var section = currentTemplate.AuditTemplateSections?.FirstOrDefault();
            SetSelectedSection(section);
        }
    }

    /// <summary>
    /// Pushes null only to the subjects. The private fields are left unchanged, so a later reload
    /// still tries to restore the earlier selections.
    /// </summary>
    public void ClearSelections()
    {
        selectedQuestionSubject.OnNext(null);
        selectedSectionSubject.OnNext(null);
    }

    public void SetSelectedQuestion(AuditTemplateSectionQuestionModel auditTemplateSectionQuestionModel)
    {
        selectedQuestion = auditTemplateSectionQuestionModel;
        selectedQuestionSubject.OnNext(auditTemplateSectionQuestionModel);
    }

    /// <summary>
    /// Publishes the section first. It then keeps the previously selected question if that
    /// question's id exists in this section. Otherwise it selects the section's first question, or
    /// null when the section is null or has no questions.
    /// </summary>
    public void SetSelectedSection(AuditTemplateSectionModel auditTemplateSectionModel)
    {
        selectedSection = auditTemplateSectionModel;
        selectedSectionSubject.OnNext(auditTemplateSectionModel);

        if (selectedQuestion != null)
        {
            var question = auditTemplateSectionModel?.AuditTemplateSectionQuestions?.FirstOrDefault(e => e.AuditTemplateSectionQuestionId == selectedQuestion.AuditTemplateSectionQuestionId);

            if (question != null)
            {
                SetSelectedQuestion(question);
                return;
            }
        }

        var firstQuestion = auditTemplateSectionModel?.AuditTemplateSectionQuestions?.FirstOrDefault();
        SetSelectedQuestion(firstQuestion);
    }

    public async Task UpdateAuditTemplateAsync(AuditTemplateModel model)
    {
        var responseItem =  await auditTemplateRestService.PutAsync(model.AuditTemplateId, model);
        if (responseItem != null)
        {
            toastUiService.ShowSuccess("Success","Audit Template changes were saved.");
        }
        else
        {
            toastUiService.ShowError("Warning", "Audit Template changes could not be saved, please try again or contact your administrator.");
        }
    }
		

    public async Task UpdateOrderOfSectionQuestionsAsync(List<AuditTemplateSectionQuestionModel> sections)
    {
        await auditTemplateSectionQuestionRestService.PostOrderAsync(sections);

        // The reload publishes the new order, and selections are kept by id.
        await LoadTemplateAsync(currentTemplate.AuditTemplateId);
    }

    public async Task UpdateOrderOfSectionsAsync(List<AuditTemplateSectionModel> sections)
    {
        await templateSectionRestService.PostOrderAsync(sections);

        await LoadTemplateAsync(currentTemplate.AuditTemplateId);
    }

    public async Task UpdateSectionQuestionAsync(AuditTemplateSectionQuestionModel model)
    {
        var response = await auditTemplateSectionQuestionRestService.PutAsync(model.AuditTemplateSectionQuestionId, model);
        // The question is fetched again whether or not the PUT returned a response. Only the toast
        // depends on the response.
        await ReloadSelectedQuestion(model.AuditTemplateSectionQuestionId);
        if (response != null)
        {
            toastUiService.ShowSuccess("Success","Question Updated");
        }
    }

    public async Task UpdateTemplateSectionAsync(AuditTemplateSectionModel model)
    {
        var response = await templateSectionRestService.PutAsync(model.AuditTemplateSectionId, model);
        // Reloads using the model's own AuditTemplateId, not currentTemplate.
        await LoadTemplateAsync(model.AuditTemplateId);
        if (response != null)
        {
            toastUiService.ShowSuccess("Success", "Section Updated");
        }
    }

    public async Task<List<AuditTemplateModel>> CloneTemplate(CloneTemplateModel cloneTemplateModel)
    {
        var response = await auditTemplateRestService.CloneTemplate(cloneTemplateModel);

        return response;
    }

    public async Task<bool> CheckIfTemplateNameExists(string name)
    {
        return await auditTemplateRestService.CheckTemplateExistsAsync(name);
    }

    public async Task<AuditTemplateModel> GetAuditTemplateById(Guid id)
    {
	    return await auditTemplateRestService.GetByIdAsync(id);
    }

    public async Task<CheckTemplateInUseModel> CheckIfTemplateInUse(Guid id)
    {
	    return await auditTemplateRestService.CheckTemplateInUseAsync(id);
    }

    /// <summary>
    /// Fetches the question by id and publishes it directly. This skips SetSelectedQuestion and
    /// does not reload the template, so currentTemplate's copy of the question is not refreshed. A
    /// null fetch result is published as null.
    /// </summary>
    public async Task ReloadSelectedQuestion(Guid questionId)
    {
        var reloadedQuestion = await GetQuestionAsync(questionId);
        selectedQuestion = reloadedQuestion;
        selectedQuestionSubject.OnNext(reloadedQuestion);
    }

    public async Task<List<AuditTemplateModel>> GetArchivedAuditTemplates()
    {
	    var templates = await auditTemplateRestService.GetArchivedAuditTemplates();
	    return templates;
    }

    public async Task<List<AuditTemplateModel>> GetAuditTemplates()
	{
		var templates = await auditTemplateRestService.GetAuditTemplates();
		return templates;
	}
}
