/*
 * A latent factor with five category flags, set through the constructor. The flags are turned into
 * one comma-separated label of the matching categories.
 */
using Comet.Common.Resources.Constants;
using Comet.Data.ViewModel.InvestigationReport;

namespace Comet.Model.Report;

public class InvestigationLatentFactorSummaryModel : InvestigationLatentFactorModel
{
    public InvestigationLatentFactorSummaryModel(Guid id, string description, bool isComm, bool isOp, bool isManage, bool isEquip, bool isTrain)
    {
        Id = id;
        Description = description;
        IsCommunication = isComm;
        IsOperating = isOp;
        IsManagement = isManage;
        IsEquipment = isEquip;
        IsTraining = isTrain;
    }

    /// <summary>
    /// Each true flag adds its constant followed by ", ", always in the same order. For example,
    /// Communication and Training set give the Communication constant, ", ", the Training constant
    /// and a trailing ", ". With no flags set the result is an empty string.
    /// </summary>
    public string CategoriesDescription =>
        $"{(IsCommunication ? Constants.Communication + ", " : "")}" +
        $"{(IsOperating ? Constants.OperatingEnvironment + ", " : "")}" +
        $"{(IsManagement ? Constants.Management + ", " : "")}" +
        $"{(IsEquipment ? Constants.Equipment + ", " : "")}" +
        $"{(IsTraining ? Constants.Training + ", ": "")}";
}
