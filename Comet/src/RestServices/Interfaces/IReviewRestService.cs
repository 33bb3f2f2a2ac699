/*
 * Generic asynchronous contract for reviews of an entity. TModel appears in no member signature,
 * so it serves only to tell constructed interfaces apart.
 */
using Comet.Model.Models.Review;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface IReviewRestService<TModel> : ITransientService
    {
        Task<List<ReviewModel>> GetReviewsByEntityId(Guid entityId);
        Task<ReviewModel> GetReview(Guid reviewId);
        Task<ReviewModel> RequestReview(UpdateReviewModel model);
        /// <summary>
        /// Deletion and ReviewFinished each report their outcome as a bool.
        /// </summary>
        Task<bool> DeleteReview(Guid reviewId);
        /// <summary>
        /// UpdateReview and UpdateApproval take the same comment model, so only the method chosen
        /// tells them apart.
        /// </summary>
        Task UpdateReview(CreateReviewCommentModel model);
        Task UpdateApproval(CreateReviewCommentModel model);
        Task UpdateComment(UpdateReviewCommentModel commentModel);
        Task<bool> ReviewFinished(Guid reviewId);
    }
}
