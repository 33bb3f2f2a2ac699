/*
 * Each method awaits the matching IQuestionSetRestService call and hands its result back
 * unchanged. Nothing is cached or checked here, and any exception from the rest service reaches
 * the caller as is.
 */
using Comet.Model.Models.Paging;
using Comet.Model.Models.QuestionSet;
using Comet.RestServices.Interfaces;
using Comet.UiServices.Interface;

namespace Comet.Services;

/// <summary>
/// Passes the question set screens' calls on to the REST service.
/// </summary>
public class QuestionSetUiService : IQuestionSetUiSerivce
{
    /// <summary>
    /// Set once by the constructor and the only state the class holds.
    /// </summary>
    private readonly IQuestionSetRestService questionSetRestService;

    public QuestionSetUiService(IQuestionSetRestService questionSetRestService)
    {
        this.questionSetRestService = questionSetRestService;
    }

    public async Task<QuestionSetModel> GetQuestionSet(Guid questionSetId)
    {
        return await questionSetRestService.GetQuestionSet(questionSetId);
    }

    /// <summary>
    /// Returns the model the rest service answers with, not the one passed in.
    /// </summary>
    public async Task<QuestionSetModel> UpsertQuestionSet(QuestionSetModel questionSet)
    {
        return await questionSetRestService.UpsertQuestionSet(questionSet);
    }

    public async Task UpdateStatus(Guid questionSetId, bool status)
    {
        await questionSetRestService.UpdateStatus(questionSetId, status);
    }

    /// <summary>
    /// Delete maps to the rest service's DeleteQuestionSet.
    /// </summary>
    public async Task Delete(Guid questionSetId)
    {
        await questionSetRestService.DeleteQuestionSet(questionSetId);
    }

    /// <summary>
    /// Paging happens behind the rest service; the request goes through as given.
    /// </summary>
    public async Task<PagedModel<QuestionSetRowModel>> GetPagedQuestionSets(PagedRequestModel request)
    {
        return await questionSetRestService.GetPagedQuestionSets(request);
    }

    public async Task<List<QuestionSetRowModel>> GetQuestionSetFieldList(FieldRequestModel request)
    {
        return await questionSetRestService.GetQuestionSetFieldList(request);
    }
}
