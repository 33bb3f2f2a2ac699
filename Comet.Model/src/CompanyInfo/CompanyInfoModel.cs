/*
 * Company contact details. The company, number, email and website are required, and the email must
 * be a valid address; the secondary number, address, intro, contact name, role and extra info are
 * optional.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.CompanyInfo
{
    public class CompanyInfoModel
    {
        public Guid CompanyInfoId { get; set; }

        [Required]
        public string ContactCompany { get; set; }

        [Required]
        public string ContactNumber { get; set; }

        public string SecondaryContactNumber { get; set; }

        [Required]
        [EmailAddress]
        public string ContactEmail { get; set; }

        [Required]
        public string ContactWebsite { get; set; }

        public string ContactAddress { get; set; }

        public string ContactIntro { get; set; }
        public string ContactName { get; set; }
        public string ContactRole { get; set; }
        public string AdditionalInfo { get; set; }
    }
}
