/*
 * Renders the action tracker dashboard directly with bUnit over actions created through the API,
 * then reads its status cards and its table. The first class checks that each action is counted
 * under exactly one status card, with an open action past its due date counted as OVD rather than
 * OPE. It also checks that clicking a card narrows the table to that status. The second class
 * creates an action through the Add Action dialog and edits another one opened from its name
 * button, confirming each change in the API's list. Card and Count find a status card by its title
 * text.
 */
using Bunit;
using Comet.Application.ActionTracker;
using Comet.Tests.Administration;
using Comet.Tests.Infrastructure;
using Xunit;

namespace Comet.Tests.CometLite
{
    /// <summary>
    /// /actiontracker (behind the ActionTracker flag, so rendered directly): its actions with a card a
    /// status, filtered by a card.
    /// </summary>
    public class ActionTrackerTests : AdminPageTests
    {
        public ActionTrackerTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Tracker_ListsItsActions_CountsThemByStatus_AndFiltersByACard()
        {
            await this.SignInAsync();
            // Three actions cover three cards: one plain open action, one completed action and one
            // open action three days past its due date.
            await this.CreateAsync("actionentity", new { name = "Fit guard rail", status = "OPE" });
            await this.CreateAsync("actionentity", new { name = "Replace ladder", status = "CMP" });
            await this.CreateAsync("actionentity", new { name = "Brief crews", status = "OPE", dueDate = DateTime.Today.AddDays(-3) });

            var page = this.RenderPage<ActionsDashboard>();

            page.WaitForAssertion(() => Assert.Contains("Brief crews", page.Markup), Wait);
            Assert.Contains("Fit guard rail", page.Markup);
            // The cards count on their own render, after the list.
            page.WaitForAssertion(() =>
            {
                // The expected counts show that the overdue action is counted only under OVD. OPE
                // gets 1 from Fit guard rail, not 2, and PND has no action, so it shows 0.
                Assert.Equal("1", Count(page, "OPE"));
                Assert.Equal("1", Count(page, "OVD"));
                Assert.Equal("1", Count(page, "CMP"));
                Assert.Equal("0", Count(page, "PND"));
            }, Wait);

            // Picking the CMP card filters the list. The wait below holds until the overdue action
            // has left the table, and the next two checks then read the settled table.
            Card(page, "CMP").Click();

            page.WaitForAssertion(() => Assert.DoesNotContain("Brief crews", page.Find("table").TextContent), Wait);
            Assert.Contains("Replace ladder", page.Find("table").TextContent);
            Assert.DoesNotContain("Fit guard rail", page.Find("table").TextContent);
        }

        /// <summary>
        /// Matches a card by its trimmed .status-title text, which is the status code itself; First
        /// throws when no card has that title, failing the test.
        /// </summary>
        private static AngleSharp.Dom.IElement Card(IRenderedComponent<ActionsDashboard> page, string status) =>
            page.FindAll(".e-card").First(c => c.QuerySelector(".status-title")?.TextContent.Trim() == status);

        /// <summary>
        /// Reads the trimmed .status-count text, so counts are compared as strings such as "1".
        /// </summary>
        private static string Count(IRenderedComponent<ActionsDashboard> page, string status) =>
            Card(page, status).QuerySelector(".status-count").TextContent.Trim();
    }

    /// <summary>
    /// /actiontracker: an action created through the Add Action dialog, and one opened from the
    /// list and updated.
    /// </summary>
    public class ActionTrackerEditTests : AdminPageTests
    {
        public ActionTrackerEditTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Tracker_CreatesAnOpenActionThroughTheDialog_AndSavesOneOpenedFromTheList()
        {
            await this.SignInAsync();
            var existing = await this.CreateAsync("actionentity", new { name = "Check lighting", status = "OPE" });
            var page = this.RenderPage<ActionsDashboard>();

            ClickInPage(page, "Create Action");
            this.DialogInput("Action*").Change("Mark walkways");
            this.ClickInDialog("Save");

            // The new action must be stored with the OPE status even though the dialog only asked
            // for a name.
            await this.WaitForApiAsync("actionentity", actions => actions.Any(a => Text(a, "name") == "Mark walkways" && Text(a, "status") == "OPE"));
            page.WaitForAssertion(() => Assert.Contains("Mark walkways", page.Markup), Wait);

            // The existing action's name is drawn as a button; waiting for it avoids clicking
            // before the list has loaded.
            page.WaitForAssertion(() => Assert.Contains(page.FindAll("button"), b => b.TextContent.Trim() == "Check lighting"), Wait);
            page.FindAll("button").First(b => b.TextContent.Trim() == "Check lighting").Click();
            // The edit dialog labels its name field Action req, unlike the Action* of the add
            // dialog.
            this.DialogInput("Action req").Change("Check lighting in yard");
            this.ClickInDialog("Save");

            // Matching by the existing action's id shows the edit updated that action rather than
            // creating a new one.
            await this.WaitForApiAsync("actionentity", actions => actions.Any(a =>
                Text(a, "actionEntityId") == Text(existing, "actionEntityId") && Text(a, "name") == "Check lighting in yard"));
        }
    }
}
