/*
 * Holds one integration run's record, and ApplyChanges overwrites an existing instance in place
 * with the values of an updated copy.
 */
using Comet.Common.Constants;
using Comet.Common.Extensions;
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.Integration
{
    public class IntegrationRunModel
    {
        public int IntegrationRunId { get; set; }
        public DateTime Created { get; set; }
        public string Provider { get; set; }
        public string Pipeline { get; set; }
        public string Status { get; set; }
        public string Description { get; set; }
        public string Log { get; set; }
        public string LogHtml { get; set; }
        public DateTime? Completed { get; set; }

        public bool AllowRepeatRun { get; set; }

        /// <summary>
        /// Copies everything except IntegrationRunId and LogHtml, so the id is kept and LogHtml
        /// keeps its old value.
        /// </summary>
        public void ApplyChanges(IntegrationRunModel updated)
        {
            // A null update throws before any property is copied, so the instance is never left
            // partly updated.
            if (updated == null)
            {
                throw new ArgumentNullException(nameof(updated));
            }

            Created = updated.Created;
            Provider = updated.Provider;
            Pipeline = updated.Pipeline;
            Status = updated.Status;
            Description = updated.Description;
            Log = updated.Log;
            // Completed is copied even when it is null, so an update can clear an earlier
            // completion time.
            Completed = updated.Completed;

            AllowRepeatRun = updated.AllowRepeatRun;
        }
    }
}
