/*
 * Holds a latent factor's description and five category flags, and turns the flags into printable
 * text: each flag gets a column string that is "X" when set and empty otherwise, and Categories
 * gathers the letters of every set flag.
 */
using System;

namespace Comet.Data.ViewModel.InvestigationReport
{
    public class InvestigationLatentFactorModel
    {
        public Guid Id { get; set; }
        public string Description { get; set; }
        public bool IsCommunication { get; set; }
        public string IsCommunicationString { get { return IsCommunication ? "X" : ""; } }
        public bool IsOperating { get; set; }
        public string IsOperatingString { get { return IsOperating ? "X" : ""; } }
        public bool IsManagement { get; set; }
        public string IsManagementString { get { return IsManagement ? "X" : ""; } }
        public bool IsEquipment { get; set; }
        public string IsEquipmentString { get { return IsEquipment ? "X" : ""; } }
        public bool IsTraining { get; set; }
        public string IsTrainingString { get { return IsTraining ? "X" : ""; } }
        /// <summary>
        /// Appends letter, space and newline for each set flag in fixed order C, O, M, E, T; for
        /// example Communication plus Training gives "C \nT \n", and no flags gives an empty
        /// string.
        /// </summary>
        public string Categories { get { return (IsCommunication ? "C \n" : "") + (IsOperating ? "O \n" : "") + (IsManagement ? "M \n" : "") + (IsEquipment ? "E \n" : "") + (IsTraining ? "T \n" : ""); } }
    }
}
