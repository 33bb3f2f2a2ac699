/*
 * Talks to the audit section question endpoints through the injected IRestService, with every
 * route built from the url field. Each call logs any exception via LogException and returns a
 * fallback instead of throwing. The fallback is null for objects and lists, false for validation,
 * and nothing for delete and reorder.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.AuditSectionQuestion;
using Comet.Services;
using Comet.Services.Interface;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class AuditSectionQuestionRestService : RestServiceBase, Interfaces.IAuditSectionQuestionRestService, Comet.Shared.Abstractions.ITransientService
    {
        private readonly IRestService restService;
        /// <summary>
        /// Base route for all calls; paths are formed as url/{id}, url/section/{sectionId},
        /// url/order and url/validate/{id}.
        /// </summary>
        private readonly string url = "auditSectionQuestion";

        public AuditSectionQuestionRestService(IRestService restService, ILogger<AuditSectionQuestionRestService> logger) : base(logger)
        {
            this.restService = restService;
        }

        public async Task DeleteAsync(Guid id)
        {
            try
            {
                await restService.DeleteAsync(url, id);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(DeleteAsync));
            }
        }

        public async Task<List<AuditSectionQuestionModel>> GetAllAsync()
        {
            try
            {
                return await restService.GetAllAsync<AuditSectionQuestionModel>(url);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetAllAsync));
                return null;
            }
        }

        public async Task<AuditSectionQuestionModel> GetByIdAsync(Guid id)
        {
            try
            {
                return await restService.GetByIdAsync<AuditSectionQuestionModel>($"{url}/{id}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetByIdAsync));
                return null;
            }
        }

        public async Task<List<AuditSectionQuestionModel>> GetQuestionsBySectionId(Guid sectionId)
        {
            try
            {
                // Uses GetByIdAsync typed as a list rather than GetAllAsync, so the section
                // route's response is read as one list-valued payload.
                return await restService.GetByIdAsync<List<AuditSectionQuestionModel>>($"{url}/section/{sectionId}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetQuestionsBySectionId));
                return null;
            }
        }

        public async Task<AuditSectionQuestionModel> PostAsync(AuditSectionQuestionCreateModel model)
        {
            try
            {
                // Posts the creation model but reads the response as a full
                // AuditSectionQuestionModel, the type the other calls here return.
                return await restService.PostAsync<AuditSectionQuestionModel>(url, model);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(PostAsync));
                return null;
            }
        }

        public async Task PostOrderAsync(List<AuditSectionQuestionModel> SectionQuestions)
        {
            try
            {
                // Sends the whole list to url/order and discards the response. An exception is
                // logged, so the caller cannot tell whether the new order was saved.
                await restService.PostAsync<List<AuditSectionQuestionModel>>(url + "/order", SectionQuestions);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(PostOrderAsync));
            }
        }

        public async Task<AuditSectionQuestionModel> PutAsync(Guid id, AuditSectionQuestionModel model)
        {
            try
            {
                return await restService.PutAsync<AuditSectionQuestionModel>($"{url}/{id}", model);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(PutAsync));
                return null;
            }
        }

        public async Task<bool> ValidateQuestionCompletion(Guid id)
        {
            try
            {
                // Returns the server's true or false for url/validate/{id}. A caught exception
                // also gives false, which looks the same as an incomplete question.
                return await restService.GetByIdAsync<bool>($"{url}/validate/{id}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(ValidateQuestionCompletion));
                return false;
            }
        }
    }
}
