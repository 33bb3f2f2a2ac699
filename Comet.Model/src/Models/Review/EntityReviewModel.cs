/*
 * Links a review, both by Guid and as an object, to an entity Guid.
 */
using System;

namespace Comet.Model.Models.Review
{
    public class EntityReviewModel<TModel>
    {
        public Guid ReviewId { get; set; }
        public ReviewModel Review { get; set; }
        public Guid EntityId { get; set; }
    }
}
