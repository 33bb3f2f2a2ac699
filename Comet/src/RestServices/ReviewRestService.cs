/*
 * Base class for review clients. Each subclass supplies a Controller route prefix and inherits
 * methods for requesting, reading, listing by entity, deleting, commenting on and checking
 * completion of reviews. Every call goes through IRestService under that prefix and logs any
 * exception through the base class. Failures then yield null, false or nothing, depending on the
 * return type.
 */
using Comet.RestServices.Interfaces;
using Comet.Model.Models.Review;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public abstract class ReviewRestService : RestServiceBase
    {
        private readonly IRestService restService;
        /// <summary>
        /// Route prefix for every call. With the empty default, GetReview would request
        /// "/{reviewId}", while a subclass returning "review" would get "review/{reviewId}".
        /// </summary>
        protected virtual string Controller { get => ""; } 

        public ReviewRestService(ILogger<ReviewRestService> logger, IRestService restService)
            : base(logger) => this.restService = restService;

        public async Task<ReviewModel> RequestReview(UpdateReviewModel model)
        {
            try
            {
                // The null-coalescing keeps the route non-null if an override returns null. The
                // other methods interpolate or concatenate Controller directly.
                return await restService.PostAsync<ReviewModel>(Controller ?? "", model);
            }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
        } 
        public async Task<ReviewModel> GetReview(System.Guid reviewId)
        {
            try
            {
                return await restService.GetAsync<ReviewModel>($"{Controller}/{reviewId}");
            }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
        }

        public async Task<List<ReviewModel>?> GetReviewsByEntityId(System.Guid entityId)
        {
            try
            {
                return await restService.GetAsync<List<ReviewModel>>($"{Controller}/byentity/{entityId}");
            }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
        }

        public async Task<bool> DeleteReview(System.Guid reviewId)
        {
            try
            {
                // DeleteAsync's bool is passed through, and a caught exception also gives false,
                // so false alone does not say which of the two happened.
                return await restService.DeleteAsync(Controller, reviewId);
            }
            catch (Exception e)
            {
                LogException(e);
                return false;
            }
        }

        public async Task UpdateReview(CreateReviewCommentModel model)
        {
            try
            {
                // The three comment updates differ only in route suffix and body type. All of them
                // PUT and swallow errors after logging.
                await restService.PutAsync(Controller + "/review-comment", model);
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        public async Task UpdateApproval(CreateReviewCommentModel model)
        {
            try
            {
                await restService.PutAsync(Controller + "/approval-comment", model);
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        public async Task UpdateComment(UpdateReviewCommentModel commentModel)
        {
            try
            {
                await restService.PutAsync(Controller + "/comment", commentModel);
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        public async Task<bool> ReviewFinished(System.Guid reviewId)
        {
            try
            {
                // Returns false both when the server reports the review as unfinished and when the
                // request fails.
                return await restService.GetAsync<bool>($"{Controller}/finished/{reviewId}");
            }
            catch (Exception e)
            {
                LogException(e);
                return false;
            }
        }
    }
}
