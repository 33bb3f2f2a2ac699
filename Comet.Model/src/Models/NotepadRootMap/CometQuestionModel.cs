/*
 * Pairs a gateway question with its sub-question text.
 */
namespace Comet.Model.Models.NotepadRootMap
{
    public class CometQuestionModel
    {
        public string GatewayQuestion { get; set; }
        public string SubQuestion { get; set; }
    }
}
