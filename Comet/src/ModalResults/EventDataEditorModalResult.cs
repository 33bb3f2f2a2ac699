/*
 * Holds two flags: whether evidence mode changed and whether event data was modified.
 */
namespace Comet.ModalResults
{
    public class EventDataEditorModalResult
    {
        public bool EvidenceModeChanged { get; set; }
        public bool EventDataModified { get; set; }
    }
}
