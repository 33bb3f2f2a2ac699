/*
 * Holds one root cause recorded against a comet factor, with its actions and linked root-map
 * entry. The root-map code is split into a letter prefix and a number, which feed a sort key. All
 * three are computed on first read and cached, so RootMap must be set before any of them is read.
 */
using System.ComponentModel.DataAnnotations;
using Comet.Model.InvestigationAction;
using Comet.Model.RootMap;
using Comet.Common.Constants;

namespace Comet.Model.InvestigationRootCause;

public class InvestigationRootCauseModel
{
    /// <summary>
    /// -1 and null mean not yet computed.
    /// </summary>
    private int rootCauseNumber = -1;
    private int cometOrder = -1;
    private string rootCauseLetter;
    [Key]
    public Guid InvestigationRootCauseId { get; set; }

    [Required]
    public Guid InvestigationCometFactorId { get; set; }

    public string RootCause => RootMap?.Code;

    public string RootCauseLetter
    {
        get
        {
            if (rootCauseLetter == null)
            {
                // A code starting with OE yields OE; any other code yields its first character, so
                // C12 yields C. A missing or empty code yields an empty string.
                var code = RootCause;
                if (string.IsNullOrEmpty(code))
                    rootCauseLetter = string.Empty;
                else
                    rootCauseLetter = code.StartsWith("OE") ? "OE" : ((code.Substring(0, 1)));
            }

            return rootCauseLetter;
        }
    }

    public int RootCauseNumber
    {
        get
        {
            // Parses what follows the prefix, so C12 gives 12. A missing code or a non-numeric
            // rest gives 0.
            if (rootCauseNumber == -1)
                rootCauseNumber = int.TryParse(RootCause?[RootCauseLetter.Length..], out int result) ? result : 0;

            return rootCauseNumber;
        }
    }

    public int CometOrder
    {
        get
        {
            if (cometOrder == -1)
            {
                // C12 sorts as 112 and OE3 as 203. An unknown prefix gives -1, which matches the
                // unset marker, so it is recomputed on each read.
                cometOrder = (RootCauseLetter ?? "") switch
                {
                    "C" => 100 + RootCauseNumber,
                    "OE" => 200 + RootCauseNumber,
                    "M" => 300 + RootCauseNumber,
                    "E" => 400 + RootCauseNumber,
                    "T" => 500 + RootCauseNumber,
                    _ => -1
                };
            }

            return cometOrder;
        }
    }

    public string Description { get; set; }

    public bool HasActions => InvestigationActions?.Any() == true;

    [Required]
    public string Details { get; set; }

    public List<InvestigationActionModel> InvestigationActions { get; set; }

    public string Category => RootCauseConstant.GetCategoryFromRootCauseCode(RootCause);

    public Guid? RootMapId { get; set; }

    public RootMapModel RootMap { get; set; }
}
