/*
 * Checks how action rows turn a stored status and a due date into what they show.
 * ActionTableRowModel.DisplayStatus and ActionModel.ActionCSSClass are tested against due dates
 * set relative to today's local date. The Order ranking is checked, and so is
 * ActionTableRowModelEqualityComparer, which groups rows by the status they show.
 */
using Comet.Model.Action;
using Xunit;

namespace Comet.Tests.Model;

/// <summary>
/// How the action tables show an action: the overdue status worked out from the due date, the
/// row style, and the comparer that groups rows by what they show.
/// </summary>
public class ActionStatusTests
{
    /// <summary>
    /// A day in the past turns OPE or PND into OVD, while CMP stays as it is. A due date of today,
    /// or no due date at all, is not overdue, and a null status stays null.
    /// </summary>
    [Theory]
    [InlineData("OPE", -1, "OVD")]
    [InlineData("PND", -1, "OVD")]
    [InlineData("CMP", -1, "CMP")]
    [InlineData("OPE", 0, "OPE")]
    [InlineData("OPE", null, "OPE")]
    [InlineData(null, -1, null)]
    public void DisplayStatus_IsOverdueOncePastTheDueDay_UnlessComplete(string status, int? daysUntilDue, string expected)
    {
        var row = new ActionTableRowModel
        {
            Status = status,
            DueDate = daysUntilDue.HasValue ? DateTime.Now.Date.AddDays(daysUntilDue.Value) : null
        };

        Assert.Equal(expected, row.DisplayStatus);
    }

    [Theory]
    [InlineData("OPE", 1, "open-action")]
    [InlineData("OPE", -1, "overdue-action")]
    [InlineData("CMP", -1, "complete-action")]
    [InlineData("PND", 1, "pending-action")]
    [InlineData("XYZ", 1, "")]
    public void ActionCSSClass_FollowsTheDisplayedStatus(string status, int daysUntilDue, string expected)
    {
        // An unknown status such as XYZ gets an empty class rather than any style.
        var action = new ActionModel { Status = status, DueDate = DateTime.Now.Date.AddDays(daysUntilDue) };

        Assert.Equal(expected, action.ActionCSSClass);
    }

    [Theory]
    [InlineData("OVD", 1)]
    [InlineData("OPE", 2)]
    [InlineData("CMP", 3)]
    public void Order_PutsStoredOverdueFirstThenOpen(string status, int expected)
    {
        // The ranking reads the stored status alone, with no due date set.
        Assert.Equal(expected, new ActionModel { Status = status }.Order);
    }

    [Fact]
    public void EqualityComparer_GroupsRowsByTheStatusTheyShow()
    {
        var yesterday = DateTime.Now.Date.AddDays(-1);
        var rows = new[]
        {
            new ActionTableRowModel { Status = "OPE", DueDate = yesterday },
            new ActionTableRowModel { Status = "PND", DueDate = yesterday },
            new ActionTableRowModel { Status = "OPE" },
            new ActionTableRowModel { Status = "CMP", DueDate = yesterday },
        };

        // Distinct keeps the first row for each shown status. Row 0 shows OVD, and row 1 also
        // shows OVD, so it is dropped; row 2 then gives OPE and row 3 gives CMP.
        var shown = rows.Distinct(ActionTableRowModelEqualityComparer.Default).Select(r => r.DisplayStatus);

        Assert.Equal(new[] { "OVD", "OPE", "CMP" }, shown);
        // Two nulls are equal, while a row compared with null is not.
        Assert.True(ActionTableRowModelEqualityComparer.Default.Equals(null, null));
        Assert.False(ActionTableRowModelEqualityComparer.Default.Equals(rows[0], null));
    }
}
