using Comet.Common.Extensions;

namespace Comet.Common.Constants
{
    /// <summary>
    /// The COMET root cause categories and sub-categories. A root cause code is its category's
    /// prefix and a number, e.g. "C12" or "OE3". The code base names no root cause codes and
    /// does not say which codes fall in which sub-category, so the code lists are empty.
    /// </summary>
    public static class RootCauseConstant
    {
        /// <summary>
        /// Category prefix to the InvestigationCometFactorNavModel flag it sets, in COMET tab
        /// order.
        /// </summary>
        public static readonly Dictionary<string, string> Categories = new Dictionary<string, string>
        {
            { "C", "Communication" },
            { "OE", "OperatingEnvironment" },
            { "M", "Management" },
            { "E", "Equipment" },
            { "T", "Training" }
        };

        /// <summary>
        /// Category prefix to its name, in COMET tab order.
        /// </summary>
        public static readonly Dictionary<string, string> SuperCategories = new Dictionary<string, string>
        {
            { "C", "Communication" },
            { "OE", "Operating environment" },
            { "M", "Management" },
            { "E", "Equipment" },
            { "T", "Training" }
        };

        /// <summary>
        /// Sub-category code (PREFIX_XXX, as the checked-category dictionaries key them) to the
        /// InvestigationCometFactorNavModel flag it sets.
        /// </summary>
        public static readonly Dictionary<string, string> SubCategories = new Dictionary<string, string>
        {
            { "C_WRI", "CommunicationWritten" },
            { "C_VER", "CommunicationVerbal" },
            { "OE_IND", "OperatingEnvironmentIndividual" },
            { "OE_ORG", "OperatingEnvironmentOrganisational" },
            { "M_SUP", "ManagementSupervision" },
            { "M_PRE", "ManagementTaskPlanning" },
            { "M_SAF", "ManagementTaskExecution" },
            { "M_ASS", "ManagementTaskLearning" },
            { "E_INS", "EquipmentInstallation" },
            { "E_OPE", "EquipmentOperation" },
            { "T_PRO", "TrainingProvision" },
            { "T_QUA", "TrainingQuality" }
        };

        public static readonly string[] Com_WrittenList = Array.Empty<string>();
        public static readonly string[] Com_VerbalList = Array.Empty<string>();
        public static readonly string[] Ope_IndividualHumanFactorsList = Array.Empty<string>();
        public static readonly string[] Ope_OrganisationHumanFactorsList = Array.Empty<string>();
        public static readonly string[] Man_SupervisionList = Array.Empty<string>();
        public static readonly string[] Man_PreTaskPlanningList = Array.Empty<string>();
        public static readonly string[] Man_SafeSystemOfWorkList = Array.Empty<string>();
        public static readonly string[] Man_AssuranceAndLearningList = Array.Empty<string>();
        public static readonly string[] Equ_InstallationList = Array.Empty<string>();
        public static readonly string[] Equ_OperationList = Array.Empty<string>();
        public static readonly string[] Tra_ProvisionList = Array.Empty<string>();
        public static readonly string[] Tra_QualityList = Array.Empty<string>();

        /// <summary>
        /// Root cause code to its text. The code base gives none.
        /// </summary>
        public static readonly Dictionary<string, string> ValuesAndDescriptions = new Dictionary<string, string>();

        /// <summary>
        /// Every root cause code in COMET order.
        /// </summary>
        public static readonly string[] GetRootCauseList = ValuesAndDescriptions.Keys.ToArray();

        private static readonly Dictionary<string, string[]> SubCategoryLists = new Dictionary<string, string[]>
        {
            { "C_WRI", Com_WrittenList },
            { "C_VER", Com_VerbalList },
            { "OE_IND", Ope_IndividualHumanFactorsList },
            { "OE_ORG", Ope_OrganisationHumanFactorsList },
            { "M_SUP", Man_SupervisionList },
            { "M_PRE", Man_PreTaskPlanningList },
            { "M_SAF", Man_SafeSystemOfWorkList },
            { "M_ASS", Man_AssuranceAndLearningList },
            { "E_INS", Equ_InstallationList },
            { "E_OPE", Equ_OperationList },
            { "T_PRO", Tra_ProvisionList },
            { "T_QUA", Tra_QualityList }
        };

        /// <summary>
        /// The text of a category, sub-category or root cause code; an unknown code is returned
        /// as it is.
        /// </summary>
        public static string GetDescription(string code)
        {
            if (code == null)
            {
                return null;
            }

            if (SuperCategories.TryGetValue(code, out var category))
            {
                return category;
            }

            if (SubCategories.TryGetValue(code, out var subCategory))
            {
                return subCategory.PadWords();
            }

            return ValuesAndDescriptions.TryGetValue(code, out var description) ? description : code;
        }

        /// <summary>
        /// The category name of a root cause code by its prefix ("OE" before the one-letter
        /// prefixes); null for a null code or an unknown prefix.
        /// </summary>
        public static string GetCategoryFromRootCauseCode(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                return null;
            }

            var prefix = code.StartsWith("OE") ? "OE" : code.Substring(0, 1);
            return SuperCategories.TryGetValue(prefix, out var category) ? category : null;
        }

        /// <summary>
        /// The sub-category a notepad row's code falls in; null when it is in none.
        /// </summary>
        public static string SetSubCategoryFromNotepadCode(string code) =>
            SubCategoryLists.FirstOrDefault(x => x.Value.Contains(code)).Key;
    }
}
