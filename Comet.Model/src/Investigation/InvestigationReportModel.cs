/*
 * Extends the investigation model with the extra data a printed or exported report needs: incident
 * details, latent factors, images, field answers, tags, categories, a URL and an approver.
 */
using Comet.Common.Constants;
using Comet.Data.ViewModel.InvestigationReport;
using Comet.Model.Category;
using Comet.Model.IncidentFieldAnswer;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.Tag;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Comet.Model.Investigation
{
    public class InvestigationReportModel: InvestigationModel
    {
        public List<InvestigationLatentFactorModel> InvestigationLatentFactors { get; set; }
        /// <summary>
        /// Filters InvestigationCometFactors to those whose IsHumanFactor equals true and sorts
        /// them by Number ascending. It builds a new list on each read and needs the inherited list
        /// to be non-null.
        /// </summary>
        public List<InvestigationCometFactorModel> CFHumanFactors => InvestigationCometFactors.Where(x => x.IsHumanFactor == true).OrderBy(x => x.Number).ToList();
        public List<ImagePrintModel> Images { get; set; }
        public string IncidentTitle { get; set; }
        public string IncidentDescription { get; set; }
        public string IncidentCorrectiveActions { get; set; }
        public string IncidentSeverity { get; set; }
        public string IncidentLikelihood { get; set; }
        public string IncidentRisk { get; set; }
        public string IncidentRiskCategory { get; set; }
        /// <summary>
        /// Formats with FormatConstants.DateFormat under CurrentUICulture, not CurrentCulture,
        /// unlike the base class's date strings.
        /// </summary>
        public string IncidentDateString => IncidentDate.ToString(FormatConstants.DateFormat, System.Globalization.CultureInfo.CurrentUICulture);
        public List<IncidentFieldAnswerModel> Fields { get; set; }
        public List<TagModel> InvestigationTags { get; set; }
        public List<CategoryModel> InvestigationCategories { get; set; }
        public string Url { get; set; }
        public string Approver { get; set; }
    }
}
