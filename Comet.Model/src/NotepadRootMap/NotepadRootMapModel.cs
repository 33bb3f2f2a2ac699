/*
 * Notepad root map entry whose Code prefix picks the tab to navigate to. The checks look at the
 * first letters in turn: C gives Communication, OE gives OperatingEnvironment, M gives Management,
 * E gives Equipment and T gives Training. A null or unmatched code falls back to Communication.
 */
using Comet.Common.Enums.CometTabIndexEnum;

namespace Comet.Model.NotepadRootMap;

public class NotepadRootMapModel
{
    public Guid NotepadRootMapId { get; set; }
    public string Code { get; set; }

    public string Title { get; set; }

    public string SubQuestion { get; set; }
    public string Guidance { get; set; }

    /// <summary>
    /// Computed on each read and not stored. For example, "OE2" gives OperatingEnvironment. "E2"
    /// gives Equipment, because "OE2" does not start with "E". "X1" gives Communication by the
    /// final fallback.
    /// </summary>
    public CometTabIndex CodeNavigationPosition
    {
        get
        {
            if (Code == null)
            {
                return CometTabIndex.Communication;
            }

            if (Code.StartsWith("C"))
            {
                return CometTabIndex.Communication;
            }

            if (Code.StartsWith("OE"))
            {
                return CometTabIndex.OperatingEnvironment;
            }

            if (Code.StartsWith("M"))
            {
                return CometTabIndex.Management;
            }

            if (Code.StartsWith("E"))
            {
                return CometTabIndex.Equipment;
            }

            if (Code.StartsWith("T"))
            {
                return CometTabIndex.Training;
            }

            return CometTabIndex.Communication;
        }
    } 

    public string GatewayQuestion { get; set; }

    public string Culture { get; set; }
}
