/*
 * Extends the comet factor model with latent-factor flags in five groups: communication, operating
 * environment, management, equipment and training. A sub-flag is true when it was set true
 * explicitly, or when any entry in InvestigationRootCauses has a RootCause found in the sub-flag's
 * RootCauseConstant list. Each group flag ORs its own stored value with its sub-flags. Setters
 * only store the explicit value, and getters recompute from the current root causes on every read,
 * so a flag can read true after being set false. For example, one root cause listed in
 * Com_VerbalList makes both CommunicationVerbal and Communication true.
 */
using Comet.Common.Constants;

namespace Comet.Model.InvestigationCometFactor;

public class InvestigationCometFactorNavModel : InvestigationCometFactorModel
{
    /// <summary>
    /// Each private field holds only the value last assigned through its property; the default
    /// false means no explicit override, which leaves the result to the root-cause lookup.
    /// </summary>
    private bool communicationWritten = false;

    private bool communicationVerbal = false;

    private bool communication = false;

    private bool operatingEnvironmentIndividual = false;

    private bool operatingEnvironmentOrganisational = false;

    private bool operatingEnvironment = false;

    private bool managementSupervision = false;

    private bool managementTaskPlanning = false;

    private bool managementTaskExecution = false;

    private bool managementTaskLearning = false;

    private bool management = false;

    private bool equipmentInstallation = false;

    private bool equipmentOperation = false;

    private bool equipment = false;

    private bool trainingProvision = false;

    private bool trainingQuality = false;

    private bool training = false;


    public bool CommunicationWritten
    {
        get
        {
            // An explicit true returns at once, without scanning the root causes.
            if (communicationWritten)
                return true;

            // A null list reads as false, and an empty list also gives false because Any finds
            // nothing.
            return InvestigationRootCauses == null
                ? false
                : InvestigationRootCauses.Any(x =>
                 RootCauseConstant.Com_WrittenList.Contains(x.RootCause));
        }
        // Assigning false only clears the override; if a root cause still matches, the getter
        // keeps returning true.
        set => communicationWritten = value;
    }

    public bool CommunicationVerbal
    {
        get
        {
            if (communicationVerbal)
                return true;

            return InvestigationRootCauses == null
                ? false
                : InvestigationRootCauses.Any(x =>
                 RootCauseConstant.Com_VerbalList.Contains(x.RootCause));
        }
        set => communicationVerbal = value;
    }

    public bool Communication
    {
        // Short-circuits: a stored true skips both lookups, and otherwise each sub-flag may scan
        // the root causes in turn.
        get => communication || CommunicationWritten || CommunicationVerbal;
        set => communication = value;
    }

    public bool OperatingEnvironmentIndividual
    {
        get
        {
            if (operatingEnvironmentIndividual)
                return true;

            return InvestigationRootCauses == null
                ? false
                : InvestigationRootCauses.Any(x =>
                RootCauseConstant.Ope_IndividualHumanFactorsList.Contains(x.RootCause));
        }
        set => operatingEnvironmentIndividual = value;
    }

    public bool OperatingEnvironmentOrganisational
    {
        get
        {
            if (operatingEnvironmentOrganisational)
                return true;

            return InvestigationRootCauses == null
                ? false
                : InvestigationRootCauses.Any(x =>
                RootCauseConstant.Ope_OrganisationHumanFactorsList.Contains(x.RootCause));
        }
        set => operatingEnvironmentOrganisational = value;
    }

    public bool OperatingEnvironment
    {
        // Setting this to false cannot hide a sub-flag that is true, because the getter ORs in
        // both sub-flags.
        get => operatingEnvironment ||
            OperatingEnvironmentIndividual ||
            OperatingEnvironmentOrganisational;
        set => operatingEnvironment = value;
    }

    public bool ManagementSupervision
    {
        get
        {
            if (managementSupervision)
                return true;

            return InvestigationRootCauses == null
                ? false
                : InvestigationRootCauses.Any(x =>
                RootCauseConstant.Man_SupervisionList.Contains(x.RootCause));
        }
        set => managementSupervision = value;
    }

    public bool ManagementTaskPlanning
    {
        get
        {
            if (managementTaskPlanning)
                return true;

            return InvestigationRootCauses == null
                ? false
                : InvestigationRootCauses.Any(x =>
                 RootCauseConstant.Man_PreTaskPlanningList.Contains(x.RootCause));
        }
        set => managementTaskPlanning = value;
    }

    public bool ManagementTaskExecution
    {
        get
        {
            if (managementTaskExecution)
                return true;

            // Task execution is decided by membership in Man_SafeSystemOfWorkList.
            return InvestigationRootCauses == null
                ? false
                : InvestigationRootCauses.Any(x =>
                RootCauseConstant.Man_SafeSystemOfWorkList.Contains(x.RootCause));
        }
        set => managementTaskExecution = value;
    }

    public bool ManagementTaskLearning
    {
        get
        {
            if (managementTaskLearning)
                return true;

            // Task learning is decided by membership in Man_AssuranceAndLearningList.
            return InvestigationRootCauses == null
                ? false
                : InvestigationRootCauses.Any(x =>
                RootCauseConstant.Man_AssuranceAndLearningList.Contains(x.RootCause));
        }
        set => managementTaskLearning = value;
    }

    public bool Management
    {
        // When nothing is stored as true, a single read can scan the root causes up to four times,
        // once per management sub-flag.
        get => management || ManagementSupervision ||
                                ManagementTaskPlanning ||
                                ManagementTaskExecution ||
                                ManagementTaskLearning;
        set => management = value;
    }

    public bool EquipmentInstallation
    {
        get
        {
            if (equipmentInstallation)
                return true;

            return InvestigationRootCauses == null
                ? false
                : InvestigationRootCauses.Any(x =>
                RootCauseConstant.Equ_InstallationList.Contains(x.RootCause));
        }
        set => equipmentInstallation = value;
    }

    public bool EquipmentOperation
    {
        get
        {
            if (equipmentOperation)
                return true;

            return InvestigationRootCauses == null
                ? false
                : InvestigationRootCauses.Any(x =>
                RootCauseConstant.Equ_OperationList.Contains(x.RootCause));
        }
        set => equipmentOperation = value;
    }

    public bool Equipment
    {
        // Example: with no overrides and one root cause in Equ_OperationList,
        // EquipmentInstallation is false and EquipmentOperation is true, so Equipment is true.
        get => equipment || EquipmentInstallation ||
                EquipmentOperation;
        set => equipment = value;
    }

    public bool TrainingProvision
    {
        get
        {
            if (trainingProvision)
                return true;

            return InvestigationRootCauses == null
                ? false
                : InvestigationRootCauses.Any(x =>
                RootCauseConstant.Tra_ProvisionList.Contains(x.RootCause));
        }
        set => trainingProvision = value;
    }

    public bool TrainingQuality
    {
        get
        {
            if (trainingQuality)
                return true;

            return InvestigationRootCauses == null
                ? false
                : InvestigationRootCauses.Any(x =>
                RootCauseConstant.Tra_QualityList.Contains(x.RootCause));
        }
        set => trainingQuality = value;
    }

    public bool Training
    {
        // Follows the same rule as the other groups, drawing on Tra_ProvisionList and
        // Tra_QualityList through its two sub-flags.
        get => training || TrainingProvision ||
                            TrainingQuality;
        set => training = value;
    }
}
