/*
 * Prepares a risk rating for display. Init looks up the score matching an id in a case snapshot.
 * When a match is found, it builds an HTML tooltip body from the score's guidance text and its
 * minimum required action description. OnTooltipOpen later cancels the tooltip unless tooltips
 * were enabled in Init and that body exists. After Init, RiskScore is never null: a blank
 * RiskMatrixScoreModel is used when there is no id or no match.
 */
using System;
using System.Net;
using Comet.Model.RiskMatrix;
using Comet.Model.RiskMatrixScore;
using Comet.Shared.Abstractions;
using Syncfusion.Blazor.Popups;
using Comet.Common.Constants;

namespace Comet.Application.Investigation.ActionLog
{
    public class RiskRatingViewModel : ViewModelBase
    {
        private Guid? riskMatrixScoreId;
        private RiskMatrixCaseSnapshotModel riskMatrixCaseSnapshot;
        private RiskMatrixScoreModel riskScore;

        private bool tooltip;

        private string content;

        public RiskMatrixScoreModel RiskScore
        {
            get => riskScore;
            set => SetValue(ref riskScore, value, true);
        }

        public Guid? RiskMatrixScoreId
        {
            get => riskMatrixScoreId;
            set => SetValue(ref riskMatrixScoreId, value);
        }
        public bool Tooltip
        {
            get => tooltip;
            set => SetValue(ref tooltip, value);
        }

        public string Content
        {
            get => content;
            set => SetValue(ref content, value);
        }

        public void Init(Guid? riskMatrixScoreId, RiskMatrixCaseSnapshotModel riskMatrixCaseSnapshot, bool tooltip)
        {
            this.riskMatrixScoreId = riskMatrixScoreId;
            this.riskMatrixCaseSnapshot = riskMatrixCaseSnapshot;
            this.Tooltip = tooltip;

            if (this.RiskMatrixScoreId.HasValue)
            {
                // The ?. yields null when there is no snapshot, and Find yields null when no score
                // has this id. Both cases fall into the blank-model branch below.
                RiskScore = riskMatrixCaseSnapshot?.RiskMatrixScores.Find(x => x.RiskMatrixScoreId == riskMatrixScoreId);
                if (RiskScore == null)
                {
                    RiskScore = new RiskMatrixScoreModel();
                    // Returning here skips building Content, so on a first Init it stays null and
                    // OnTooltipOpen cancels the tooltip.
                    return;
                }
                // GuidanceText is HTML-encoded so it shows as text inside the markup. For example,
                // guidance "a < b" appears in Content as "a &lt; b".
                Content = $@"
                    <div>
                        <span><b>Guidance</b>: {WebUtility.HtmlEncode(RiskScore.GuidanceText)}</span>
                        <br/>
                        <span><b>Minimum Required Action</b>: {Comet.Common.Constants.MinimumRequiredActionConstant.GetDescription(RiskScore.MinimumRequiredAction)}</span>
                    </div>  
                ";
            }
            else 
            {
                RiskScore = new RiskMatrixScoreModel();
            }

        }

        public void OnTooltipOpen(TooltipEventArgs args)
        {
            // Setting Cancel stops the tooltip from opening. With Tooltip true and a matched score
            // it opens; with Tooltip false, or with no match on a first Init, it stays closed.
            if (!Tooltip || string.IsNullOrEmpty(Content))
            {
                args.Cancel = true;
            } 
        }
    }
}
