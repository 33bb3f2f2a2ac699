/*
 * Describes a selectable culture by its name, its display text and a flag code.
 */
using Comet.Common.Constants;
using System;
using System.Globalization;

namespace Comet.Model.CultureInfo
{
    public class CultureInfoModel
    {
        public string Name { get; set; }

        public string DisplayName { get; }

        public string Flag { get; }

        /// <summary>
        /// Display text comes from CultureInfoConstant, and Flag is the lower-cased two-letter
        /// region code; for example, "en-GB" gives "gb".
        /// </summary>
        public CultureInfoModel(string cultureInfoName)
        {
            Name = cultureInfoName;
            DisplayName = CultureInfoConstant.GetDescription(cultureInfoName);
            Flag = new RegionInfo(cultureInfoName).TwoLetterISORegionName.ToLower();
        }
    }
}
