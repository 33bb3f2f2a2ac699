/*
 * Groups root causes under one sub-category code. SubCategoryDisplay looks up the code's
 * description through RootCauseConstant.GetDescription on every read.
 */
using Comet.Common.Constants;
using Comet.Model.InvestigationRootCause;
using System.Collections.Generic;

namespace Comet.Model.Models.InvestigationRootCause
{
    public class InvestigationRootCauseCategoryDisplayModel
	{
		public string SubCategory { get; set; }
		public string SubCategoryDisplay => RootCauseConstant.GetDescription(SubCategory);
		public List<InvestigationRootCauseModel> RootCauses { get; set; }
	}
}
