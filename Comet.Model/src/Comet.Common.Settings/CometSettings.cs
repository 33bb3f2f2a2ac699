namespace Comet.Common.Settings
{
    /// <summary>
    /// The "CometSettings" section of the client configuration. Every switch is off unless the
    /// configuration turns it on; the module licence flags (IncidentManagement, Investigate,
    /// Assured, ActionTracker) are never turned on by anything shipped here.
    /// </summary>
    public class CometSettings
    {
        /// <summary>
        /// The client's base address; module routes are appended to it.
        /// </summary>
        public string Host { get; set; }

        public bool IncidentManagement { get; set; }
        public bool Investigate { get; set; }
        public bool Assured { get; set; }
        public bool ActionTracker { get; set; }

        public bool HumanFactors { get; set; }
        public bool Reliability { get; set; }
        public bool ReviewAndAction { get; set; }
        public bool ReportPdf { get; set; }
        public bool DisablePureInvestigationActions { get; set; }
        public bool GranularPermissions { get; set; }
        public bool Integration { get; set; }
        public bool LanguageSelector { get; set; }
        public bool Sandbox { get; set; }
        public bool EnableManualActionNotification { get; set; }
        public bool CometCompanion { get; set; }

        public bool ExpertExtensions { get; set; }
        public string ExpertExtensionsUrl { get; set; }
        public bool SafetySignals { get; set; }
        public string SafetySignalsUrl { get; set; }
        public bool SupplyChain { get; set; }
        public string SupplyChainUrl { get; set; }
    }
}
