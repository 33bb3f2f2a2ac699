/*
 * Drives the team, tasks, Expert Extensions and notepad views in two ways: through
 * ICometModalUiService, drawn into a rendered ModalDialogHost, and as components rendered
 * directly. Each test signs in and creates an investigation through the inherited dialog helper.
 * Most then load it with IInvestigationStateUiService.InitAsync before opening anything, so the
 * dialogs work on that investigation. Results are checked in the rendered markup and in the API
 * store through WaitForStoreAsync, which waits for a record that matches. The task returned by a
 * Show call is discarded, because the test works in the dialog while it is still open.
 */
using Bunit;
using Comet.Application.Investigation.CometNotePad;
using Comet.Application.Investigation.EeSidebar;
using Comet.Application.Investigation.InvestigationTasks;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Application.Investigation.SidGrid;
using Comet.Common.Enums;
using Comet.Common.Settings;
using Comet.DialogSystem;
using Comet.Model.AuditFindingNote;
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationUser;
using Comet.Model.User;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared;
using Comet.Tests.Infrastructure;
using Xunit;
using Microsoft.Extensions.DependencyInjection;

namespace Comet.Tests.InvestigationSidGrid
{
    /// <summary>
    /// The team, tasks, notepad and Expert Extensions side bar that the investigation pages open, each through the
    /// program's services against the API stand-in. (Documents and comments: Shared/AttachmentsModalTests
    /// and Shared/ChatboxTests drive those dialogs with the investigation's own services.)
    /// </summary>
    public class InvestigationDialogTests : SidGridTestsBase
    {
        public InvestigationDialogTests(ApiServer api) : base(api)
        {
        }

        /// <summary>
        /// Resolved again on each use from the same service provider, so every test reaches the
        /// modal service that its host listens to.
        /// </summary>
        private ICometModalUiService Modals => this.Services.GetRequiredService<ICometModalUiService>();

        /// <summary>A user made on the Users page and the seeded administrator, added with a role on the Investigators dialog, join the team.</summary>
        [Fact]
        public async Task Team_MembersAddedWithARole_AreStoredForTheInvestigation()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Gas leak");
            var user = await this.CreateAsync("user", new { firstname = "Rita", lastname = "Shaw", emailAddress = "rita@site.local", userLocations = Array.Empty<object>(), userRoles = Array.Empty<object>() });
            // The seeded administrator is found by email. Single fails if that account is absent
            // or appears twice.
            var admin = this.Api.Store.All("user").Single(u => Text(u, "emailAddress") == "admin@comet.local");
            var role = await this.CreateAsync("investigationuserrole", new { roleName = "Scribe", isLead = false });
            await this.Services.GetRequiredService<IInvestigationStateUiService>().InitAsync(investigationId);
            // The host is rendered before the modal is shown, so the dialog's markup can be found
            // under Host.
            this.Host = this.Render<ModalDialogHost>();

            _ = this.Modals.ShowInvestigationTeamsConfirmationModal(investigationId);
            // Each pair is the option text shown in the User list and the count of delete icons
            // expected after that member is added. The count is 1 after the first add and 2 after
            // the second, so the next pick starts only once the row is in.
            foreach (var (member, added) in new[] { ("Rita Shaw (rita@site.local)", 1), ("Admin User (admin@comet.local)", 2) })
            {
                Pick(this.Host, "User", member);
                Pick(this.Host, "Investigation team role", "Scribe");
                this.ClickInHost("Add");
                this.Host.WaitForAssertion(() => Assert.Equal(added, this.Host.FindAll(".delete-icon").Count), Wait);
            }

            this.ClickInHost("Save");

            // Passes only when both the new user and the administrator each have a row with this
            // investigation's id, their own userId and the Scribe role's id.
            await this.WaitForStoreAsync("investigationuser", members => new[] { user, admin }.All(u => members.Any(m =>
                Text(m, "investigationId") == investigationId.ToString() && Text(m, "userId") == Text(u, "userId")
                && Text(m, "investigationUserRoleId") == Text(role, "investigationUserRoleId"))));
        }

        /// <summary>A member given a group on the Users page (once on the team) is listed in the team dialog with that group.</summary>
        [Fact]
        public async Task Team_Dialog_NamesEachMembersGroup()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Hatch left open");
            var users = this.Services.GetRequiredService<IUserRestService>();
            // This model is kept, and the later PutAsync sends it again with GroupId set, so the
            // other fields stay as posted.
            var member = new UserUpdateModel { Firstname = "Nell", Lastname = "Ward", EmailAddress = "nell@site.local", Enabled = true, RoleIds = new List<Guid>() };
            var user = await users.PostAsync(member);
            await this.CreateAsync("investigationuserrole", new { roleName = "Watchkeeper", isLead = false });
            await this.Services.GetRequiredService<IInvestigationStateUiService>().InitAsync(investigationId);
            this.Host = this.Render<ModalDialogHost>();
            _ = this.Modals.ShowInvestigationTeamsConfirmationModal(investigationId);
            Pick(this.Host, "User", "Nell Ward (nell@site.local)");
            Pick(this.Host, "Investigation team role", "Watchkeeper");
            this.ClickInHost("Add");
            this.Host.WaitForAssertion(() => Assert.Single(this.Host.FindAll(".delete-icon")), Wait);
            this.ClickInHost("Save");
            // Waits until no dialog is left open, so the save has finished before the user's group
            // is changed.
            this.Host.WaitForAssertion(() => Assert.Empty(this.Host.FindAll(".e-dialog")), Wait);
            member.GroupId = Guid.Parse(Text(await this.CreateAsync("group", new { name = "Night shift" }), "groupId"));
            await users.PutAsync(user.UserId, member);

            // The plain team dialog, opened after the group change, shows the member's current
            // group. The row is found by the member's name.
            _ = this.Modals.ShowInvestigationTeamsModal(investigationId);

            this.Host.WaitForAssertion(() => Assert.Contains("Night shift", this.Host.FindAll("tr").First(r => r.TextContent.Contains("Nell Ward")).TextContent), Wait);
        }

        /// <summary>
        /// Cases: the administrator leads and sees a Complete button; another user leads, the
        /// administrator isn't on the team, and no row offers Complete.
        /// </summary>
        [Theory]
        [InlineData(false, true)]
        [InlineData(true, false)]
        public async Task Task_IsCompletedFromTheDialog_OnlyByAnInvestigator(bool ledByAnother, bool open)
        {
            await this.SignInAsync();
            var lead = ledByAnother ? (await this.CreateUserAsync("Ivy", "Lane", $"ivy.{Guid.NewGuid():N}@comet.local", new Comet.Common.Permissions.PermissionSet())).Fullname : null;
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Bund spill", lead: lead);
            // The task starts uncompleted and is assigned to the administrator by name.
            await this.CreateAsync("investigationtask", new { investigationId, task = "Photograph the bund", assignedTo = "Admin User", date = DateTime.UtcNow, completed = false });
            await this.Services.GetRequiredService<IInvestigationStateUiService>().InitAsync(investigationId);
            this.Host = this.Render<ModalDialogHost>();

            _ = this.Modals.ShowInvestigationTasksModal(investigationId);
            this.Host.WaitForAssertion(() => Assert.Contains("Photograph the bund", this.Host.Find("table").TextContent), Wait);
            if (!open)
            {
                // Only buttons inside table rows are searched, matched on their trimmed text.
                Assert.DoesNotContain(this.Host.FindAll("tr button"), b => b.TextContent.Trim() == "Complete");
                return;
            }

            ClickInRow(this.Host, "Photograph the bund", "Complete");
            // Text returns the JSON text of the field, so a completed task reads "true".
            await this.WaitForStoreAsync("investigationtask", tasks => tasks.Any(t =>
                Text(t, "investigationId") == investigationId.ToString() && Text(t, "completed") == "true"));
        }

        /// <summary>
        /// Cases: with an assignee picked, the task is stored on the event for that user; with
        /// none, the form shows a required-field message and nothing is stored.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task Task_AddedToAnEvent_IsStoredOnlyWithAnAssignee(bool assigned)
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Racking strike");
            var eventId = await this.CreateEventAsync(investigationId, "Forklift struck the racking", 0);
            var userId = Guid.NewGuid();
            // The member is stored with a nested user whose name is offered in the assignee list.
            // Its userId is a fresh Guid that the stored task must carry.
            await this.CreateAsync("investigationuser", new { investigationId, userId, user = new { userId, firstname = "Omar", lastname = "Khan" } });
            var panel = this.Render<InvestigationTasks>(p => p
                .Add(c => c.InvestigationId, investigationId)
                .Add(c => c.Event, new InvestigationEventModel { InvestigationEventId = eventId, InvestigationId = investigationId, InvestigationTasks = new() }));

            if (assigned)
            {
                Pick(panel, "Assigned to req", "Omar Khan");
            }

            panel.Find("textarea").Change("Inspect the racking");
            ClickInPage(panel, "Add task");

            if (assigned)
            {
                await this.WaitForStoreAsync("investigationtask", tasks => tasks.Any(t => Text(t, "task") == "Inspect the racking"
                    && Text(t, "investigationEventId") == eventId.ToString() && Text(t, "userId") == userId.ToString()));
                return;
            }

            panel.WaitForAssertion(() => Assert.Contains("This field is required", panel.Markup), Wait);
            // Only tasks of this investigation are checked, so tasks of other investigations in
            // the store don't count.
            Assert.DoesNotContain(this.Api.Store.All("investigationtask"), t => Text(t, "investigationId") == investigationId.ToString());
        }

        /// <summary>A task added in a tile's editor shows in its Tasks panel with its assignee, and once completed with who completed it.</summary>
        [Fact]
        public async Task Task_AddedOnATile_ShowsInItsPanelWithItsAssigneeAndWhoCompletedIt()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Gland leak");
            await this.CreateEventAsync(investigationId, "Valve gland weeping", 0);
            // An empty permission set and a Guid in the email give a new member that never
            // clashes.
            var member = await this.CreateUserAsync("Omar", "Khan", $"omar.{Guid.NewGuid():N}@comet.local", new Comet.Common.Permissions.PermissionSet());
            // The member is added with the User object filled in, which gives the tasks panel a
            // name to show for the assignee.
            await this.Services.GetRequiredService<IInvestigationToolbarUiService>().OverwriteInvestigationMembersAsync(
                new List<InvestigationUserModel> { new() { InvestigationId = investigationId, UserId = member.UserId, User = member } }, investigationId);
            this.Host = this.Render<ModalDialogHost>();
            var grid = this.Render<SidGrid>(p => p.Add(c => c.InvestigationId, investigationId));

            // The click runs inside WaitForAssertion, so it is retried until the grid has drawn
            // the event tile.
            grid.WaitForAssertion(() => grid.Find(".investigation-event-tile").Click(), Wait);
            this.ClickInHost("Tasks");
            Pick(this.Host, "Assigned to req", "Omar Khan");
            this.Host.Find(".investigation-tasks textarea").Change("Repack the gland");
            this.ClickInHost("Add task");

            this.Host.WaitForAssertion(() => Assert.Contains("Omar Khan", this.Host.Find(".task-list-item").TextContent), Wait);
            // After the task is added, the tile on the grid shows a thumbtack icon.
            grid.WaitForAssertion(() => grid.Find(".investigation-event-tile .fa-thumbtack"), Wait);
            this.ClickInHost("Complete");
            // The signed-in administrator completes the task, so the panel names the administrator
            // as the one who completed it.
            this.Host.WaitForAssertion(() => Assert.Contains("Completed by Admin User", this.Host.Find(".task-list-item").TextContent), Wait);
        }

        /// <summary>
        /// An investigation made with an expert extension's investigation opens its side bar from the toolbar, naming both, with its
        /// guidance questions; one ticked as considered is still ticked when the page is shown again and the side bar reopened.
        /// </summary>
        [Fact]
        public async Task ExpertExtensions_OpenedFromTheToolbar_ListTheQuestionsAndKeepOneTickedAsConsidered()
        {
            // Turns on the ExpertExtensions setting before signing in, so it is already set when
            // the investigation and its pages are loaded.
            this.Services.Configure<CometSettings>(settings => settings.ExpertExtensions = true);
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Roof fall", extension: "Expert extension", extensionInvestigation: "Expert extension investigation");
            // Renders a new toolbar and side bar, loads the investigation, opens the side bar from
            // the toolbar button, and waits for the header (extension and extension investigation
            // joined by " - ") and a guidance question. The side bar is rendered before the click,
            // so it can receive the open.
            async Task<IRenderedComponent<EESidebar>> OpenSideBarAsync()
            {
                var toolbar = this.Render<InvestigationToolbar>();
                var sideBar = this.Render<EESidebar>();
                await this.Services.GetRequiredService<IInvestigationStateUiService>().InitAsync(investigationId);
                await ClickAsync(toolbar, "Expert extensions");
                sideBar.WaitForAssertion(() => Assert.Contains("Expert extension - Expert extension investigation", sideBar.Find(".EE-header-container").TextContent), Wait);
                sideBar.WaitForAssertion(() => Assert.Contains("Was the scene kept as found?", sideBar.Find(".e-content").TextContent), Wait);
                return sideBar;
            }

            var sideBar = await OpenSideBarAsync();
            // The change runs on the renderer's dispatcher through InvokeAsync, as the component's
            // handlers require.
            await sideBar.InvokeAsync(() => sideBar.Find(".e-content input[type='checkbox']").Change(true));
            sideBar.WaitForAssertion(() => Assert.True(sideBar.Find(".e-content input[type='checkbox']").HasAttribute("checked")), Wait);
            await sideBar.InvokeAsync(() => sideBar.Find(".EE-header-container button").Click());
            // Disposing every rendered component throws away their state. A tick still shown after
            // the next render must therefore come from what was saved or loaded, not from the old
            // component.
            await this.DisposeComponentsAsync();

            sideBar = await OpenSideBarAsync();
            Assert.True(sideBar.Find(".e-content input[type='checkbox']").HasAttribute("checked"));
        }

        [Fact]
        public async Task Notepad_ShowsEachNoteUnderItsRootMap()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Valve left open");
            await this.Services.GetRequiredService<IInvestigationStateUiService>().InitAsync(investigationId);
            var notes = new List<AuditFindingNoteModel> { new AuditFindingNoteModel { Code = "C1", Influence = InfluenceEnum.Influence.Negative, Evidence = "No lock-out step" } };

            // Only the notes list is passed in. The state loaded above gives the notepad its
            // investigation.
            var notepad = this.Render<CometNotepad>(p => p.Add(c => c.Notes, notes));

            // The C1 note is expected under the root-map heading "Communication Written", with its
            // evidence and its negative influence written as "Negatively".
            notepad.WaitForAssertion(() => Assert.Contains("Communication Written", notepad.Markup), Wait);
            Assert.Contains("No lock-out step", notepad.Markup);
            Assert.Contains("Negatively", notepad.Markup);
        }
    }
}
