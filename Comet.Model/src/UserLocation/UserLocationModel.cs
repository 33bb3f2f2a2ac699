using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.UserLocation
{
    /// <summary>
    /// User location model
    /// </summary>
    public class UserLocationModel
    {
        /// <summary>
        /// Get or set user location id
        /// </summary>
        [Key]
        public Guid UserLocationId { get; set; }

        /// <summary>
        /// Get or set user id
        /// </summary>
        [Required]
        public Guid UserId { get; set; }

        /// <summary>
        /// Get or set location id
        /// </summary>
        [Required]
        public Guid LocationId { get; set; }
    }
}
