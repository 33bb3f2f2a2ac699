using Comet.Common.Extensions;

namespace Comet.Common.Constants
{
    /// <summary>
    /// The COMET root cause categories and sub-categories. A root cause code is its category's
    /// prefix and a number, e.g. "C12" or "OE3". The code names no root cause codes, so in their
    /// plainest form each sub-category holds one code, numbered within its category in the order
    /// the lists stand: C1 written, C2 verbal, OE1 individual, OE2 organisational, M1 supervision,
    /// M2 pre-task planning, M3 safe system of work, M4 assurance and learning, E1 installation,
    /// E2 operation, T1 provision, T2 quality.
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

        public static readonly string[] Com_WrittenList = { "C1" };
        public static readonly string[] Com_VerbalList = { "C2" };
        public static readonly string[] Ope_IndividualHumanFactorsList = { "OE1" };
        public static readonly string[] Ope_OrganisationHumanFactorsList = { "OE2" };
        public static readonly string[] Man_SupervisionList = { "M1" };
        public static readonly string[] Man_PreTaskPlanningList = { "M2" };
        public static readonly string[] Man_SafeSystemOfWorkList = { "M3" };
        public static readonly string[] Man_AssuranceAndLearningList = { "M4" };
        public static readonly string[] Equ_InstallationList = { "E1" };
        public static readonly string[] Equ_OperationList = { "E2" };
        public static readonly string[] Tra_ProvisionList = { "T1" };
        public static readonly string[] Tra_QualityList = { "T2" };

        /// <summary>
        /// Category prefix to its name, in COMET tab order: the actions page shows a card of a
        /// comet factor's root causes for each category (by InvestigationRootCauseModel.RootCauseLetter).
        /// </summary>
        public static readonly Dictionary<string, string> ValuesAndDescriptions = new Dictionary<string, string>(SuperCategories);

        /// <summary>
        /// Every root cause code in COMET order: the codes of the sub-category lists above, in their order.
        /// </summary>
        public static readonly string[] GetRootCauseList = { "C1", "C2", "OE1", "OE2", "M1", "M2", "M3", "M4", "E1", "E2", "T1", "T2" };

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
