/*
 * Editable company contact details with fixed English error messages for each required field and
 * for an invalid email. It has no identifier, so the record to update must be named elsewhere.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.CompanyInfo
{
    public class CompanyInfoUpdateModel
    {
        [Required(ErrorMessage = "Please enter a Company Name")]
        public string ContactCompany { get; set; }

        [Required(ErrorMessage = "Please enter a Contact Number")]
        public string ContactNumber { get; set; }

        public string ContactAddress { get; set; }

        public string SecondaryContactNumber { get; set; }

        /// <summary>
        /// A missing email reports only the Required message, since EmailAddress accepts null; a
        /// malformed email reports the EmailAddress message.
        /// </summary>
        [Required(ErrorMessage = "Please enter a Company Email address")]
        [EmailAddress(ErrorMessage = "Please enter a valid Email Address")]
        public string ContactEmail { get; set; }

        [Required(ErrorMessage = "Please enter the Company's Website")]
        public string ContactWebsite { get; set; }

        public string ContactIntro { get; set; }
        public string ContactName { get; set; }
        public string ContactRole { get; set; }
        public string AdditionalInfo { get; set; }
    }
}
