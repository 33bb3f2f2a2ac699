using System;

namespace Comet.Model.RootMap
{
    /// <summary>
    /// Root map event model
    /// </summary>
    public class RootMapModel
    {
        /// <summary>
        /// Get or set root map id
        /// </summary>
        public Guid RootMapId { get; set; }

        /// <summary>
        /// Get or set root map code
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Get or set root map root cause
        /// </summary>
        public string RootCause { get; set; }

        /// <summary>
        /// Get or set root map description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Get concat code and root cause
        /// </summary>
        public string CodeRootCause
        {
            get { return Code + ": " + RootCause; }
        }

        /// <summary>
        /// Get or set user response checked
        /// </summary>
        public bool IsChecked { get; set; }

        /// <summary>
        /// Get or set answer id
        /// </summary>
        public Guid AnswerId { get; set; }

        public string CodeCategory
        {
            get
            {
                // A null Code is treated as empty so StartsWith never throws, and it falls through
                // to "N/A".
                switch (Code ?? string.Empty)
                {
                    // Matching is on the leading characters only and is case-sensitive, so a
                    // lowercase code also yields "N/A".
                    case var code when code.StartsWith("C"):
                        return "Communication";
                    // "OE" must be tested before "E" so that an Operating Environment code is not
                    // reported as Equipment; "M" also precedes "E" for the same reason.
                    case var code when code.StartsWith("OE"):
                        return "Operating Environment";
                    case var code when code.StartsWith("M"):
                        return "Management";
                    case var code when code.StartsWith("E"):
                        return "Equipment";
                    case var code when code.StartsWith("T"):
                        return "Training";
                    default:
                        return "N/A";
                }
            }
        }

        /// <summary>
        /// Get or set category
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// Get or set sub-category
        /// </summary>
        public string SubCategory { get; set; }
        public string Culture { get; set; }
    }
}
