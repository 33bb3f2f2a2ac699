/*
 * Each case builds a model around a single root cause code and reads back the value the model
 * derives from it. The tab and sort-order cases also pin what an unknown prefix gets. The
 * sub-category case checks the constant's lookup and the factor's boolean flags against each
 * other.
 */
using Comet.Common.Constants;
using Comet.Common.Enums.CometTabIndexEnum;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.InvestigationRootCause;
using Comet.Model.NotepadRootMap;
using Comet.Model.Report;
using Comet.Model.RootMap;
using Xunit;

namespace Comet.Tests.Model;

/// <summary>
/// Where a root cause code lands among the five COMET categories: the notepad tab, the sort order
/// of root causes, the sub-category a code falls in and the category list of a latent factor.
/// </summary>
public class CometCategoryTests
{
    /// <summary>
    /// An unknown prefix such as X and a null code both fall back to the Communication tab.
    /// </summary>
    [Theory]
    [InlineData("C3", CometTabIndex.Communication)]
    [InlineData("OE2", CometTabIndex.OperatingEnvironment)]
    [InlineData("M1", CometTabIndex.Management)]
    [InlineData("E4", CometTabIndex.Equipment)]
    [InlineData("T5", CometTabIndex.Training)]
    [InlineData("X1", CometTabIndex.Communication)]
    [InlineData(null, CometTabIndex.Communication)]
    public void NotepadCode_PicksItsTab(string code, CometTabIndex expected)
    {
        Assert.Equal(expected, new NotepadRootMapModel { Code = code }.CodeNavigationPosition);
    }

    /// <summary>
    /// The order is the category's hundred block plus the code's number: OE3 gives 200 + 3 = 203
    /// and T2 gives 500 + 2 = 502. A code with no digits, such as C, reads number 0 and so gets
    /// 100. An unknown letter gets -1 and no category.
    /// </summary>
    [Theory]
    [InlineData("C12", "C", 12, 112, "Communication")]
    [InlineData("OE3", "OE", 3, 203, "Operating environment")]
    [InlineData("M4", "M", 4, 304, "Management")]
    [InlineData("E1", "E", 1, 401, "Equipment")]
    [InlineData("T2", "T", 2, 502, "Training")]
    [InlineData("X7", "X", 7, -1, null)]
    [InlineData("C", "C", 0, 100, "Communication")]
    public void RootCause_LetterNumberOrderAndCategory(string code, string letter, int number, int order, string category)
    {
        // Only RootMap.Code is set, so every asserted value is derived from that code alone.
        var rootCause = new InvestigationRootCauseModel { RootMap = new RootMapModel { Code = code } };

        Assert.Equal(letter, rootCause.RootCauseLetter);
        Assert.Equal(number, rootCause.RootCauseNumber);
        Assert.Equal(order, rootCause.CometOrder);
        Assert.Equal(category, rootCause.Category);
    }

    /// <summary>
    /// Not every code has a sub-category: C3 has none, so the lookup returns null and no flag of
    /// the factor may be set.
    /// </summary>
    [Theory]
    [InlineData("C1", "C_WRI")]
    [InlineData("C2", "C_VER")]
    [InlineData("OE1", "OE_IND")]
    [InlineData("M3", "M_SAF")]
    [InlineData("E2", "E_OPE")]
    [InlineData("T2", "T_QUA")]
    [InlineData("C3", null)]
    public void RootCauseCode_FallsInItsSubCategory_AndSetsThatFlagOfItsCometFactor(string code, string subCategory)
    {
        // The factor holds one root cause with the code under test, so any flag it reports can
        // only come from that code.
        var factor = new InvestigationCometFactorNavModel
        {
            InvestigationId = Guid.NewGuid(), Number = 1, Description = "Valve left open",
            InvestigationRootCauses = new() { new() { RootMap = new RootMapModel { Code = code } } },
        };

        // First the constant's own lookup from the code is checked. Then the query keeps every key
        // whose boolean property is true, and it must yield exactly that one key, or nothing for a
        // code without a sub-category.
        Assert.Equal(subCategory, RootCauseConstant.SetSubCategoryFromNotepadCode(code));
        // The flags read as the root cause analysis reads them, by the sub-category's property name.
        Assert.Equal(subCategory is null ? Array.Empty<string>() : new[] { subCategory },
            RootCauseConstant.SubCategories.Where(s => (bool)typeof(InvestigationCometFactorNavModel).GetProperty(s.Value).GetValue(factor)).Select(s => s.Key));
    }

    /// <summary>
    /// Categories always come in the fixed COMET order, each followed by a comma and a space, so
    /// the string ends with ", ". No flag set gives an empty string.
    /// </summary>
    [Theory]
    [InlineData(true, false, false, false, true, "Communication, Training, ")]
    [InlineData(false, true, true, true, false, "Operating environment, Management, Equipment, ")]
    [InlineData(false, false, false, false, false, "")]
    public void LatentFactor_ListsItsCategoriesInCometOrder(bool comm, bool op, bool manage, bool equip, bool train, string expected)
    {
        var factor = new InvestigationLatentFactorSummaryModel(Guid.NewGuid(), "Factor", comm, op, manage, equip, train);

        Assert.Equal(expected, factor.CategoriesDescription);
    }
}
