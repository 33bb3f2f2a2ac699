/*
 * Groups root-map entries under one sub-category code, with gateway and sub-question text.
 * SubCategoryDisplay looks up the code's description on every read.
 */
using Comet.Common.Constants;
using Comet.Model.RootMap;
using System.Collections.Generic;

namespace Comet.Model.Models.RootMap
{
	public class RootMapCategoryDisplayModel
	{
		public string SubCategory { get; set; }
		public string SubCategoryDisplay => RootCauseConstant.GetDescription(SubCategory);
		public string SubQuestion { get; set; }
		public List<RootMapModel> RootMaps { get; set; }
		public string GatewayQuestion { get; set; }
	}
}
