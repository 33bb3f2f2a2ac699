/*
 * Client for the "questionset" routes: paging and field lists, reading one set, saving a set,
 * changing its status and deleting it. All calls go through IRestService and log any exception
 * through the base class. Methods that return data then yield null, and the others return
 * normally, so a failed status change or delete shows only in the log.
 */
using Comet.RestServices.Interfaces;
using Comet.Model.Models.Paging;
using Comet.Model.Models.QuestionSet;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;
using System.Diagnostics.CodeAnalysis;

namespace Comet.RestServices
{
    public class QuestionSetRestService : RestServiceBase, IQuestionSetRestService, ITransientService
    {
        private const string URL = "questionset";
        private readonly IRestService restService;
        public QuestionSetRestService(IRestService restService, ILogger<QuestionSetRestService> logger)
            : base(logger) => this.restService = restService;

        public async Task UpdateStatus(System.Guid questionSetId, bool status)
        {
            try
            {
                // The status is part of the path as C#'s "True" or "False", e.g.
                // questionset/{id}/status/False. The PUT body is null.
                await this.restService.PutAsync($"{URL}/{questionSetId}/status/{status}", null);
            }
            catch (System.Exception e)
            {
                this.LogException(e);
            }
        }

        public async Task DeleteQuestionSet(Guid questionSetId)
        {
            try
            {
                // The result of DeleteAsync is discarded, so the caller gets no indication of
                // whether anything was removed.
                await this.restService.DeleteAsync(URL, questionSetId);
            }
            catch (System.Exception e)
            {
                this.LogException(e);
            }
        }

        public async Task<PagedModel<QuestionSetRowModel>> GetPagedQuestionSets(PagedRequestModel request)
        {
            try
            {
                // Paging and field queries send their request model as a POST body, on routes
                // under the same questionset prefix that URL holds.
                return await this.restService.PostAsync<PagedModel<QuestionSetRowModel>>("questionset/paged", request);
            }
            catch (System.Exception e)
            {
                this.LogException(e);
                return null;
            }
        }

        public async Task<List<QuestionSetRowModel>> GetQuestionSetFieldList(FieldRequestModel request)
        {
            try
            {
                return await this.restService.PostAsync<List<QuestionSetRowModel>>("questionset/fields", request);
            }
            catch (System.Exception e)
            {
                this.LogException(e);
                return null;
            }
        }

        public async Task<QuestionSetModel> GetQuestionSet(Guid questionSetId)
        {
            try
            {
                return await this.restService.GetAsync<QuestionSetModel>($"{URL}/{questionSetId}");
            }
            catch(System.Exception e)
            {
                this.LogException(e);
                return null;
            }
        }

        public async Task<QuestionSetModel> UpsertQuestionSet(QuestionSetModel questionSet)
        {
            try
            {
                // Sends one POST of the whole model to the base route and returns the server's
                // copy. This client has no separate update route.
                return await this.restService.PostAsync<QuestionSetModel>(URL, questionSet);
            }
            catch (System.Exception e)
            {
                this.LogException(e);
                return null;
            }
        }
    }
}
