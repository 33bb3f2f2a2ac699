using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Video
{
    /// <summary>
    /// List video model
    /// </summary>
    public class VideoModel
    {
        /// <summary>
        /// Get or set Number
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// Get or set Details
        /// </summary>
        [StringLength(255)]
        public string Details { get; set; }

        /// <summary>
        /// Get or set Link
        /// </summary>
        public string Link { get; set; }
    }
}
