/*
 * Tests the investigation dashboard and the services behind it as a signed-in user.
 * Investigations, users and tasks are created through the API or the UI services, and then the
 * dashboard is rendered in the host and waited on until the expected rows, tabs or dialogs appear.
 * Any element that a re-render can replace is found and clicked inside InvokeAsync, so the lookup
 * and the click happen in the same turn of the renderer. The privileged tests switch users between
 * renders and use the service layer directly where the visibility rule, not the markup, is what
 * they check.
 */
using System.Text.Json.Nodes;
using Bunit;
using Comet.Application.Dashboard;
using Comet.Application.Dashboard.InvestigationTable;
using Comet.Common.Permissions;
using Comet.Model.InvestigationTask;
using Comet.Model.InvestigationUser;
using Comet.Model.Models.Paging;
using Comet.Model.Resources.ValidationMessages;
using Comet.Services.Interface;
using Comet.Tests.Infrastructure;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using DashboardResources = Comet.Resources.InvestigateModule.Dashboard.Dashboard;
using InvestigationResources = Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation;
using Xunit;

namespace Comet.Tests.Investigation
{
    /// <summary>
    /// /investigate: the investigations listed (a privileged one only to those it may be shown to), a new investigation refused
    /// while a required field is empty and created once it is filled in, and an unassigned investigation given to a user.
    /// </summary>
    public class DashboardTests : InvestigationPageTests
    {
        public DashboardTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Dashboard_ListsTheInvestigations()
        {
            await this.SignInAsync();
            await this.CreateInvestigationAsync("Scaffold collapse");

            var page = this.RenderWithHost<Dashboard>();

            page.WaitForAssertion(() => Assert.Contains("Scaffold collapse", page.Markup), Wait);
        }

        /// <summary>A task added for an investigation, assigned to the administrator, is listed with its investigation's name and its assignee.</summary>
        [Fact]
        public async Task Dashboard_ListsTheUpcomingTasks_WithTheirInvestigationAndAssignee()
        {
            await this.SignInAsync();
            var (investigationId, _) = await this.CreateInvestigationAsync("Pallet collapse");
            // The administrator's id is read from the stored user records by its email, so the
            // task can be assigned without knowing a fixed id.
            var admin = Guid.Parse(Text(this.Api.Store.All("user").Single(u => Text(u, "emailAddress") == AdminEmail), "userId"));
            // The task is created through the UI service rather than the page, so the test covers
            // only how the dashboard lists it.
            await this.Services.GetRequiredService<IInvestigationTaskUiService>().CreateTaskAsync(
                new InvestigationTaskUpdateModel { InvestigationId = investigationId, UserId = admin, Task = "Collect the CCTV footage", Date = DateTime.Now });

            var page = this.RenderWithHost<Dashboard>();

            // All three texts must be in the same row, so the task is shown together with its
            // investigation and assignee and not just somewhere on the page.
            page.WaitForAssertion(() => Assert.Contains(page.FindAll("tr"), r => r.TextContent.Contains("Collect the CCTV footage")
                && r.TextContent.Contains("Pallet collapse") && r.TextContent.Contains("Admin User")), Wait);
        }

        [Fact]
        public async Task Reporting_EmbedsTheInvestigateReport()
        {
            await this.SignInAsync();

            // The type is written in full because, inside Comet.Tests.Investigation, a bare
            // Investigation resolves to the namespace.
            var page = this.RenderWithHost<Comet.Application.Investigation.Reporting.Investigation>();

            // The frame shows the stand-in's page for the report (Power BI itself is an outside service).
            page.WaitForAssertion(() => Assert.NotNull(page.Find("iframe[title='InvestigateReport']").GetAttribute("src")), Wait);
            // The frame's address is fetched over HTTP and must serve a page headed with the
            // report's name.
            Assert.Contains("<h1>InvestigateReport</h1>", await this.Http.GetStringAsync(page.Find("iframe[title='InvestigateReport']").GetAttribute("src")));
        }

        [Fact]
        public async Task NewInvestigation_IsRefusedWhileTheNameIsEmpty_ThenCreatedAndOpenedInTheSidGrid()
        {
            await this.SignInAsync();
            var locationId = Guid.NewGuid();
            // The location is saved as not archived so that it can be offered in the dialog's
            // location picker.
            this.Api.Store.Save("location", new JsonObject { ["name"] = "North yard", ["isArchived"] = false }, locationId);
            this.RenderWithHost<Dashboard>();
            // The count is taken before the dialog opens, so the refused create can be checked
            // against it.
            var before = (await this.ListAsync("investigation")).Count;

            // The task is discarded so that the modal opens without the test waiting for it to
            // close.
            await this.Host.InvokeAsync(() => { _ = this.Services.GetRequiredService<ICometModalUiService>().ShowNewInvestigationModal(); });
            this.Host.WaitForAssertion(() => Assert.NotNull(Field(this.Host, InvestigationResources.InvestigationNameReq)), Wait);
            this.ClickInHost(InvestigationResources.Create);

            // The expected message is built from the same resource strings the validator uses, so
            // it stays correct in any culture.
            this.WaitForHostText(string.Format(ValidationMessages.RequiredError, ValidationMessages.Name));
            // A refused create must leave the number of stored investigations unchanged.
            Assert.Equal(before, (await this.ListAsync("investigation")).Count);

            await InFieldAsync(this.Host, InvestigationResources.InvestigationNameReq, "input", input => input.Change("Crane toppled"));
            await PickInFieldAsync(this.Host, InvestigationResources.LocationReq, "North yard");
            await PickInFieldAsync(this.Host, InvestigationResources.TypeReq, "Safety");
            WaitForLead(this.Host);
            this.ClickInHost(InvestigationResources.Create);

            await this.WaitForApiAsync("investigation", all => all.Any(i => Text(i, "name") == "Crane toppled"));
            var created = (await this.ListAsync("investigation")).First(i => Text(i, "name") == "Crane toppled");
            Assert.Equal(locationId.ToString(), Text(created, "locationId"));
            // Picking "Safety" is stored as the type code "SAF".
            Assert.Equal("SAF", Text(created, "type"));
            // The dialog goes on to the SID grid once the answer of the create is read.
            await this.WaitForAddressAsync(uri => uri.EndsWith($"sid-grid/{Text(created, "investigationId")}"));
        }

        [Fact]
        public async Task UnassignedInvestigation_IsAssignedToTheChosenUser()
        {
            await this.SignInAsync();
            var userId = Guid.NewGuid();
            this.Api.Store.Save("user", new JsonObject
            {
                ["firstname"] = "Ann", ["lastname"] = "Lee", ["emailAddress"] = "ann.lee@comet.local",
            }, userId);
            // Without a lead (the dashboard's dialog leads with its maker, the audit's may clear it), sent as the dialog sends one.
            var investigationId = Guid.Parse(Text(await this.CreateAsync("investigation", new { name = "Unowned near miss", format = "COM", sidType = "GRD", type = "SAF" }), "investigationId"));

            var page = this.RenderWithHost<Dashboard>();
            // Waiting for the tab avoids looking it up before the dashboard has finished loading.
            page.WaitForAssertion(() => Assert.Contains(page.FindAll("[role='tab']"), t => t.TextContent.Contains(DashboardResources.UnassignedInvestigations)), Wait);
            // Found and clicked in one go on the renderer, as the page renders again while it loads.
            await page.InvokeAsync(() => page.FindAll("[role='tab']").First(t => t.TextContent.Contains(DashboardResources.UnassignedInvestigations)).Click());
            // AssignButton gives null until the row and its button exist, so the wait retries
            // until they do.
            page.WaitForAssertion(() => Assert.NotNull(AssignButton(page)), Wait);
            await page.InvokeAsync(() => AssignButton(page).Click());

            // The assign dialog renders in the host, not in the page, so the user picker is looked
            // up there.
            this.Host.WaitForAssertion(() => this.Host.Find("[role='combobox']"), Wait);
            await this.Host.InvokeAsync(() => this.Host.Find("[role='combobox']").Click());
            // The picker's list items appear only after the combobox is opened, so this waits
            // before clicking the user.
            this.Host.WaitForAssertion(() => Assert.Contains(this.Host.FindAll("li.e-list-item"), li => li.TextContent.Contains("Ann Lee")), Wait);
            await this.Host.InvokeAsync(() => this.Host.FindAll("li.e-list-item").First(li => li.TextContent.Contains("Ann Lee")).Click());
            this.ClickInHost(DashboardResources.Assign);

            // The assignment counts as saved only when the same investigation's stored userId
            // equals the chosen user's.
            await this.WaitForApiAsync("investigation", all => all.Any(i =>
                Text(i, "investigationId") == investigationId.ToString() && Text(i, "userId") == userId.ToString()));
        }

        [Fact]
        public async Task UnassignedInvestigations_ExportOnce()
        {
            await this.SignInAsync();
            await this.CreateAsync("investigation", new { name = "Unowned spill", format = "COM", sidType = "GRD", type = "SAF" });
            // The grid's JS module is set up so that its saveFile call is recorded instead of
            // failing under the test runtime.
            var module = this.JSInterop.SetupModule("./_content/Syncfusion.Blazor/sf-grid.js");
            module.SetupVoid("saveFile", _ => true).SetVoidResult();

            var page = this.RenderWithHost<Dashboard>();
            page.WaitForAssertion(() => Assert.Contains(page.FindAll("[role='tab']"), t => t.TextContent.Contains(DashboardResources.UnassignedInvestigations)), Wait);
            await page.InvokeAsync(() => page.FindAll("[role='tab']").First(t => t.TextContent.Contains(DashboardResources.UnassignedInvestigations)).Click());
            page.WaitForAssertion(() => Assert.Contains("Unowned spill", page.Find("#UnassignedInvestigationTableGrid").TextContent), Wait);
            await page.InvokeAsync(() => page.Find("#UnassignedInvestigationTableGrid").QuerySelectorAll("button").First(b => b.TextContent.Trim() == "Export").Click());

            // Waiting for at least one call shows the export ran.
            page.WaitForAssertion(() => Assert.NotEmpty(module.Invocations["saveFile"]), Wait);
            // The extra half second gives a second, duplicate call time to arrive before the count
            // is checked.
            await Task.Delay(500);
            // Exactly one saveFile call means a single click exports once.
            Assert.Single(module.Invocations["saveFile"]);
        }

        /// <summary>
        /// A privileged investigation made by the administrator is not listed for a user made on the Users page who is not on its
        /// team, and is listed for them once they are added to its team.
        /// </summary>
        [Fact]
        public async Task PrivilegedInvestigation_IsListedForAnotherUser_OnceOnItsTeam()
        {
            await this.SignInAsync();
            await this.CreateInvestigationThroughDialogAsync("Forklift near miss");
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Privileged gas leak", privileged: true);
            // The user holds only the create permission, and the Guid in the address keeps it
            // unique across runs against the same store.
            var ann = await this.CreateUserAsync("Ann", "Moss", $"ann.{Guid.NewGuid():N}@comet.local", (PermissionSet)InvestigatePermissions.CanCreateInvestigation);

            await this.SignInAsAsync(ann);
            var page = this.RenderWithHost<Dashboard>();
            page.WaitForAssertion(() => Assert.Contains("Forklift near miss", page.Markup), Wait);
            Assert.DoesNotContain("Privileged gas leak", page.Markup);
            // The rendered components are disposed before switching users, so the next render
            // starts fresh under the other sign-in.
            await this.DisposeComponentsAsync();

            await this.SignInAsync();
            // Overwriting the members with the new user alone puts them on the privileged
            // investigation's team.
            await this.Services.GetRequiredService<IInvestigationToolbarUiService>().OverwriteInvestigationMembersAsync(
                new List<InvestigationUserModel> { new() { InvestigationId = investigationId, UserId = ann.UserId } }, investigationId);
            await this.SignInAsAsync(ann);
            page = this.RenderWithHost<Dashboard>();
            page.WaitForAssertion(() => Assert.Contains("Privileged gas leak", page.Markup), Wait);
        }

        /// <summary>
        /// A privileged investigation led by another, without the administrator on its team, is listed for the System Admin only
        /// while the setting for legally privileged access is on.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task PrivilegedInvestigation_OfAnotherLead_IsListedForTheSystemAdminOnlyWithTheSetting(bool access)
        {
            await this.SignInAsync();
            // The setting is stored as the text of the bool, "True" or "False".
            await this.Services.GetRequiredService<IPdfSettingsUiService>().UpdateValues(new Dictionary<string, string> { ["SystemAdminAccessToLp"] = access.ToString() });
            var lead = await this.CreateUserAsync("Ivy", "Lane", $"ivy.{Guid.NewGuid():N}@comet.local", new PermissionSet());
            // The lead is a user with no permissions, and the administrator is not added to the
            // team, so only the setting can grant access.
            var investigationId = await this.CreateInvestigationThroughDialogAsync($"Privileged spill {access}", lead: lead.Fullname, privileged: true);

            // The view model is queried directly with a default paging request, so the check does
            // not depend on grid rendering.
            var rows = await this.Services.GetRequiredService<InvestigationTableViewModel>().GetPagedInvestigations(new PagedRequestModel());

            // The investigation must be listed exactly when the setting is on.
            Assert.Equal(access, rows.Items.Any(i => i.InvestigationId == investigationId));
        }

        /// <summary>An investigation archived on the dashboard is listed under Archived Investigations only, and back under Investigations once unarchived.</summary>
        [Fact]
        public async Task ArchivedInvestigation_IsListedUnderArchived_AndBackUnderInvestigationsAfterUnarchive()
        {
            await this.SignInAsync();
            await this.CreateInvestigationThroughDialogAsync("Ladder slipped");
            var page = this.RenderWithHost<Dashboard>();

            await ClickRowButtonAsync(page, DashboardResources.Archive);
            // Once archived, the row leaves the Investigations list.
            page.WaitForAssertion(() => Assert.Null(Row(page)), Wait);
            await OpenTabAsync(page, DashboardResources.ArchivedInvestigations);
            await ClickRowButtonAsync(page, DashboardResources.Unarchive);
            // Once unarchived, it leaves the archived list in turn.
            page.WaitForAssertion(() => Assert.Null(Row(page)), Wait);
            await OpenTabAsync(page, DashboardResources.Investigations);
            page.WaitForAssertion(() => Assert.NotNull(Row(page)), Wait);
        }

        /// <summary>
        /// Gives null until a row containing the test's investigation name has rendered.
        /// </summary>
        private static AngleSharp.Dom.IElement Row(IRenderedComponent<Dashboard> page) =>
            page.FindAll("tr").FirstOrDefault(r => r.TextContent.Contains("Ladder slipped"));

        private static async Task ClickRowButtonAsync(IRenderedComponent<Dashboard> page, string title)
        {
            // The row and its button are found again at click time, because a render between the
            // wait and the click can replace them.
            page.WaitForAssertion(() => Assert.NotNull(Row(page)?.QuerySelector($"button[title='{title}']")), Wait);
            await page.InvokeAsync(() => Row(page).QuerySelector($"button[title='{title}']").Click());
        }

        private static async Task OpenTabAsync(IRenderedComponent<Dashboard> page, string title)
        {
            // Tab text is compared exactly after trimming, because "Investigations" is contained
            // in "Archived Investigations" and a Contains match could pick the wrong tab.
            page.WaitForAssertion(() => Assert.Contains(page.FindAll("[role='tab']"), t => t.TextContent.Trim() == title), Wait);
            await page.InvokeAsync(() => page.FindAll("[role='tab']").First(t => t.TextContent.Trim() == title).Click());
        }

        /// <summary>
        /// Looks only at rows of the investigation made without a user and gives null until one of
        /// them has rendered its assign button.
        /// </summary>
        private static AngleSharp.Dom.IElement AssignButton(IRenderedComponent<Dashboard> page) =>
            page.FindAll("tr").Where(r => r.TextContent.Contains("Unowned near miss"))
                .SelectMany(r => r.QuerySelectorAll($"button[title='{DashboardResources.AssignUser}']")).FirstOrDefault();
    }
}
