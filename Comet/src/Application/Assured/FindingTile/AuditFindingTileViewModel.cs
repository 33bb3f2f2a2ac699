/*
 * Flattens an audit finding model into bindable properties for the finding tile. Init copies the
 * id, name, score, notes flag and attachment state, and keeps the model itself.
 * ShowAuditFindingModal hands that model to the modal service. Each property setter goes through
 * SetValue, whose changes the tile listens for so it can re-render.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.Models.AssuredAction;
using Comet.Shared.Abstractions;

namespace Comet.Application.Assured.FindingTile
{
    public class AuditFindingTileViewModel : ViewModelBase, IDisposable
    {
        private readonly IAssuredModalUiService assuredModalUiService;

        /// <summary>
        /// Holds a single HTML attribute that limits a text input to 75 characters. The dictionary
        /// form suits attribute splatting.
        /// </summary>
        public Dictionary<string, object> TextBoxAtt = new Dictionary<string, object>
        {
            {"maxlength", "75"}
        };

        public AuditFindingTileViewModel(IAssuredModalUiService assuredModalUiService)
        {
            this.assuredModalUiService = assuredModalUiService;
        }

        private string findingId;

        public string FindingId
        {
            get => findingId;
            set { SetValue(ref findingId, value); }
        }

        private bool hasAttachments;

        public bool HasAttachments
        {
            get => hasAttachments;
            set { SetValue(ref hasAttachments, value); }
        }

        private bool hasNotes;

        public bool HasNotes
        {
            get => hasNotes;
            set { SetValue(ref hasNotes, value); }
        }

        private string name;

        public string Name
        {
            get => name;
            set { SetValue(ref name, value); }
        }

        private string scoreColour;

        public string ScoreColour
        {
            get => scoreColour;
            set { SetValue(ref scoreColour, value); }
        }

        private string scoreName;

        public string ScoreName
        {
            get => scoreName;
            set { SetValue(ref scoreName, value); }
        }

        /// <summary>
        /// The whole model is kept so that the modal receives the full finding rather than the
        /// flattened copies.
        /// </summary>
        private AuditSectionQuestionFindingModel model;

        public void Dispose()
        {
        }

        public void Init(AuditSectionQuestionFindingModel findingModel)
        {
            model = findingModel;
            // Converted to a string because the tile passes it as the card's ID.
            FindingId = findingModel.AuditSectionQuestionFindingId.ToString();
            Name = findingModel.Name;
            ScoreColour = findingModel.ScoreColour;
            ScoreName = findingModel.ScoreName;
            HasNotes = findingModel.HasNotes;
            // A null document collection counts as no attachments, just like an empty one.
            HasAttachments = findingModel.AuditSectionQuestionFindingDocuments?.Any() == true;
        }

        public async Task ShowAuditFindingModal()
        {
            // Sends the stored model, so Init must have run first. The second argument is passed
            // as false.
            await assuredModalUiService.ShowFindingModal(model, false);
        }
    }
}
