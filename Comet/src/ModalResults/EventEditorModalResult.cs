/*
 * Reports whether evidence mode changed and the event was modified, along with the event model
 * itself.
 */
using Comet.Model.InvestigationEvent;

namespace Comet.ModalResults
{
    public class EventEditorModalResult
    {
        public bool EvidenceModeChanged { get; set; }
        public bool EventModified { get; set; }
        public InvestigationEventModel Event { get; set; }
    }
}
