/*
 * Extends the investigation model with what a lite report prints: notepad entries, linked tags and
 * categories, base64 images, a formatted incident date and the approver name.
 */
using Comet.Common.Constants;
using Comet.Data.ViewModel.InvestigationReport;
using Comet.Model.Category;
using Comet.Model.Investigation;
using Comet.Model.InvestigationRootCause;
using Comet.Model.Tag;
using System.Collections.Generic;
using System.Globalization;

namespace Comet.Model.CometLiteReport
{
    public class CometLiteReportModel : InvestigationModel
    {
        public List<CometLiteRootMapReportModel> Notepad { get; set; }

        /// <summary>
        /// List of Tags linked to the investigation
        /// </summary>

        public List<TagModel> InvestigationTags { get; set; }

        /// <summary>
        /// List of Categories linked to the investigation
        /// </summary>
        public List<CategoryModel> InvestigationCategories { get; set; }

        /// <summary>
        /// Collection of images as base64 strings
        /// </summary>
        public List<ImagePrintModel> Images { get; set; }

        /// <summary>
        /// Formats IncidentDate with the shared FormatConstants date pattern under the current UI
        /// culture, so culture-sensitive parts follow the user's language.
        /// </summary>
        public string IncidentDateString
        {
            get
            {
                return IncidentDate.ToString(FormatConstants.DateFormat, System.Globalization.CultureInfo.CurrentUICulture);
            }
        }

        public string Approver { get; set; }

    }

    /// <summary>
    /// One notepad entry for the report: a subcategory, its evidence text and the root causes
    /// attached to it.
    /// </summary>
    public class CometLiteRootMapReportModel
    {
        public string SubCategory { get; set; }
        public string Evidence { get; set; }
        public List<InvestigationRootCauseModel> InvestigationRootCauses { get; set; }
    }
}
