/*
 * Tests the groups page: adding with a required name and an email, renaming, listing the users
 * placed in each group, and confirmed deletion. Users are created through IUserRestService with
 * the group's id, and other records through the group resource. Results are checked through that
 * resource and the rendered rows.
 */
using Bunit;
using Xunit;
using Comet.Model.User;
using Comet.RestServices.Interfaces;
using Comet.Tests.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using GroupsPage = Comet.Application.Administration.Groups.Groups;

namespace Comet.Tests.Administration
{
    /// <summary>
    /// /admin/groups: the group list, naming each group's users, with its add, edit and delete dialogs.
    /// </summary>
    public class GroupsTests : AdminPageTests
    {
        public GroupsTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Add_RequiresTheName_ThenCreatesTheGroup()
        {
            var page = this.RenderPage<GroupsPage>();

            ClickInPage(page, "Create Group");
            this.ClickInDialog("Save");
            this.WaitForDialogText("The Name field is required.");

            this.DialogInput("Name").Change("Night shift");
            // The email address is not part of the required check, but it is saved and asserted
            // with the name.
            this.DialogInput("Email Address").Change("night@comet.local");
            this.ClickInDialog("Save");

            this.WaitForDialogsClosed();
            await this.WaitForApiAsync("group", groups => groups.Any(g => Text(g, "name") == "Night shift" && Text(g, "emailAddress") == "night@comet.local"));
            page.WaitForAssertion(() => Assert.Contains("Night shift", page.Markup), Wait);
        }

        [Fact]
        public async Task Edit_SavesTheChangedName()
        {
            var group = await this.CreateAsync("group", new { name = "Day shift" });
            var page = this.RenderPage<GroupsPage>();

            ClickInRow(page, "Day shift", "Edit");
            this.WaitForDialogText("Edit Group");
            this.DialogInput("Name", "Day shift").Change("Early shift");
            this.ClickInDialog("Save");

            await this.WaitForApiAsync("group", groups => groups.Any(g => Text(g, "groupId") == Text(group, "groupId") && Text(g, "name") == "Early shift"));
        }

        [Fact]
        public async Task List_NamesTheUsersGivenTheGroup()
        {
            var group = await this.CreateAsync("group", new { name = "Deck crew" });
            // Two users are created in order, Ann Baker then Bob Carter, so the row is expected to
            // list them in that order.
            foreach (var (firstname, lastname) in new[] { ("Ann", "Baker"), ("Bob", "Carter") })
            {
                // RoleIds is given an empty list, and the group id is parsed from the text the API
                // returned when the group was created.
                await this.Services.GetRequiredService<IUserRestService>().PostAsync(new UserUpdateModel
                {
                    Firstname = firstname, Lastname = lastname, EmailAddress = $"{firstname}@deck.local", Enabled = true, RoleIds = new List<Guid>(), GroupId = Guid.Parse(Text(group, "groupId")),
                });
            }

            var page = this.RenderPage<GroupsPage>();

            // Takes the row that contains Deck crew and expects both full names in it, joined by a
            // comma and a space in creation order.
            page.WaitForAssertion(() => Assert.Contains("Ann Baker, Bob Carter", page.FindAll("tr").First(r => r.TextContent.Contains("Deck crew")).TextContent), Wait);
        }

        [Fact]
        public async Task Delete_AsksFirst_ThenRemovesTheGroup()
        {
            var group = await this.CreateAsync("group", new { name = "Contractors" });
            var page = this.RenderPage<GroupsPage>();

            ClickInRow(page, "Contractors", "Delete");
            this.WaitForDialogText("Delete Group Contractors?");
            this.ClickInDialog("Yes");

            await this.WaitForApiAsync("group", groups => groups.All(g => Text(g, "groupId") != Text(group, "groupId")));
            // The name must leave the page markup once the API no longer lists the group.
            page.WaitForAssertion(() => Assert.DoesNotContain("Contractors", page.Markup), Wait);
        }
    }
}
