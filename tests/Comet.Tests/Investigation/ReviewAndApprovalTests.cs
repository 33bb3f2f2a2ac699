using System.Text.Json;
using System.Text.Json.Nodes;
using Bunit;
using Comet.Common.Permissions;
using Comet.Application.Investigation.InvestigationReviewAndApproval;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.InvestigationEvent;
using Comet.Model.Models.AutoSaveTextField;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Tests.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Comet.Tests.Investigation
{
    /// <summary>
    /// /review-and-approval (not gated) with the approval workflow switched on: approval is asked
    /// for only once the investigation meets its requirements, and the approver answers it with a
    /// comment.
    /// </summary>
    public class ReviewAndApprovalTests : InvestigationPageTests
    {
        private static readonly Guid AdminId = Guid.Parse("5f0c3a52-8d1e-4b7a-9c61-2e4f8a9b0d13");

        public ReviewAndApprovalTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task RequestingApproval_OfAnUnfinishedInvestigation_ListsWhatIsMissingAndSendsNothing()
        {
            await this.SignInAsync();
            this.Api.Store.Save("systemsetting", new JsonObject { ["InvestigationApproval"] = "True" }, Guid.NewGuid());
            var (investigationId, _) = await this.CreateInvestigationAsync("Hot work fire");

            var page = this.RenderPage<InvestigationReviewAndApproval>(investigationId);
            page.WaitForAssertion(() => Assert.Contains(page.FindAll("button"), b => b.TextContent.Trim() == "Request Approval" && !b.HasAttribute("disabled")), Wait);
            page.FindAll("button").First(b => b.TextContent.Trim() == "Request Approval").Click();

            this.WaitForHostText("Snagging list approval text");
            Assert.DoesNotContain(this.Api.Store.All("investigationreview"), r => Text(r, "entityId") == investigationId.ToString());
        }

        [Fact]
        public async Task RequestingApproval_OfAFinishedInvestigation_SendsItToTheChosenApprover()
        {
            await this.SignInAsync();
            var approverId = (await this.CreateUserAsync("Ann", "Lee", "ann.lee@comet.local", (PermissionSet)InvestigatePermissions.Approve)).UserId;
            var investigationId = await this.CreateFinishedInvestigationAsync("Forklift collision");

            var page = this.RenderPage<InvestigationReviewAndApproval>(investigationId);
            page.WaitForAssertion(() => Assert.Contains(page.FindAll("button"), b => b.TextContent.Trim() == "Request Approval" && !b.HasAttribute("disabled")), Wait);
            await page.InvokeAsync(() => page.FindAll("button").First(b => b.TextContent.Trim() == "Request Approval").Click());
            Pick(this.Host, "Approvers*", "Ann Lee (ann.lee@comet.local)");
            // The pick is taken on leaving the list.
            await this.Host.InvokeAsync(() => this.Host.Find(".e-multiselect").FocusOut());
            this.Host.Find($"textarea[placeholder='Details*']").Change("Ready for sign-off.");
            this.ClickInHost("Send");

            await this.WaitForStoreAsync("investigationreview", all => all.Any(r => Text(r, "entityId") == investigationId.ToString()
                && Text(r, "isApproval") == "true" && r["reviewUserIds"]?.ToJsonString().Contains(approverId.ToString()) == true));
        }

        /// <summary>
        /// An investigation finished through its screens' services: a tile marked a comet factor (as the comet factor
        /// dialog saves it) and the summary's fields saved one by one (as the summary page saves them). The page reads it
        /// and approval is asked for without a missing requirement.
        /// </summary>
        [Fact]
        public async Task RequestingApproval_OfAnInvestigationFinishedThroughItsScreens_OpensTheRequest()
        {
            await this.SignInAsync();
            this.Api.Store.Save("systemsetting", new JsonObject { ["InvestigationApproval"] = "True" }, Guid.NewGuid());
            var investigationId = Guid.Parse(Text(await this.CreateAsync("investigation", new { name = "Crane overturn", format = "COM", sidType = "GRD", type = "SAF", userId = AdminId }), "investigationId"));
            await this.CreateAsync("investigationevent", new { investigationId, description = "Collision", isIncident = true });
            await this.CreateAsync("investigationuser", new { investigationId, userId = AdminId });
            var tile = (await this.CreateAsync("investigationevent", new { investigationId, description = "Load slipped" })).Deserialize<InvestigationEventModel>(new JsonSerializerOptions(JsonSerializerDefaults.Web));
            tile.IsCometFactor = true;
            await this.Services.GetRequiredService<IInvestigationEventRestService>().PutAsync(tile.InvestigationEventId, tile);
            var cometFactorId = Guid.Parse(Text(this.Api.Store.All("investigationcometfactor").Single(c => Text(c, "investigationEventId") == tile.InvestigationEventId.ToString()), "investigationCometFactorId"));
            await this.Services.GetRequiredService<IInvestigationCometFactorUiService>().ToggleThirdPartyOptOut(cometFactorId, investigationId, "Outside our control.");
            foreach (var (field, value) in new (string, object)[] { ("BackgroundInfo", "Night shift."), ("Summary", "A crane tipped."), ("CompletionDate", (DateTime?)DateTime.Today) })
            {
                await this.Services.GetRequiredService<IInvestigationUiService>().UpdateInvestigationByFieldAsync(investigationId, new AutoSaveFieldModel { FieldName = field, FieldValue = JsonSerializer.Serialize(value) });
            }

            var page = this.RenderPage<InvestigationReviewAndApproval>(investigationId);
            ClickInPage(page, "Request Approval");

            this.WaitForHostText("Approvers*");
            Assert.DoesNotContain("Snagging list approval text", this.Host.Markup);
        }

        [Theory]
        [InlineData(true, "APP")]
        [InlineData(false, "REJ")]
        public async Task Approver_AnswersTheRequestWithAComment(bool approve, string status)
        {
            await this.SignInAsync();
            var page = await this.RenderApprovalRequestAsync("Ladder fall", AdminId);
            page.WaitForAssertion(() => page.Find("textarea"), Wait);
            page.Find("textarea").Input(approve ? "All in order." : "Add the witness statements.");
            ClickInPage(page, approve ? "Approve" : "Request changes");

            await this.WaitForStoreAsync("investigationreview", all => all.Any(r =>
                r["comments"] is JsonArray comments && comments.OfType<JsonObject>().Any(c => Text(c, "status") == status)));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task OnlyTheApproverAskedFor_IsOfferedApproval(bool signedInUserAsked)
        {
            await this.SignInAsync();

            var page = await this.RenderApprovalRequestAsync("Scaffold fall", signedInUserAsked ? AdminId : Guid.NewGuid());

            page.WaitForAssertion(() => Assert.Contains("Please approve.", page.Markup), Wait);
            Assert.Equal(signedInUserAsked, page.FindAll("button").Any(b => b.TextContent.Trim() == "Approve"));
        }

        /// <summary>
        /// The detail page of an approval asked of the given user for a finished investigation.
        /// </summary>
        private async Task<IRenderedComponent<InvestigationReviewAndApprovalDetail>> RenderApprovalRequestAsync(string name, Guid approverId)
        {
            var investigationId = await this.CreateFinishedInvestigationAsync(name);
            var reviewId = Guid.NewGuid();
            this.Api.Store.Save("investigationreview", new JsonObject
            {
                ["entityId"] = investigationId.ToString(), ["isApproval"] = true, ["closed"] = false, ["details"] = "Please approve.",
                ["dueDate"] = DateTimeOffset.UtcNow.AddDays(7).ToString("o"), ["createdAt"] = DateTimeOffset.UtcNow.ToString("o"),
                ["createdByUserId"] = Guid.NewGuid().ToString(), ["reviewUserIds"] = new JsonArray(approverId.ToString()), ["comments"] = new JsonArray(),
                // The server reads the review with its users.
                ["createdByUser"] = new JsonObject { ["firstname"] = "Ann", ["lastname"] = "Lee" },
                ["reviewUsers"] = new JsonArray(new JsonObject { ["userId"] = approverId.ToString(), ["firstname"] = "Joe", ["lastname"] = "Bloggs" }),
            }, reviewId);

            this.RenderHost();
            return this.Render<InvestigationReviewAndApprovalDetail>(p => { p.TryAdd("InvestigationId", investigationId); p.TryAdd("ReviewId", reviewId); });
        }

        /// <summary>
        /// An investigation that meets every requirement for approval: its incident, its one event's comet
        /// factor (opted out, so it needs no root causes), its team, background, summary and completion
        /// date filled in, with the approval workflow on.
        /// </summary>
        private async Task<Guid> CreateFinishedInvestigationAsync(string name)
        {
            this.Api.Store.Save("systemsetting", new JsonObject { ["InvestigationApproval"] = "True" }, Guid.NewGuid());
            var (investigationId, cometFactorId) = await this.CreateInvestigationAsync(name);
            var investigation = this.Api.Store.Get("investigation", investigationId);
            investigation["backgroundInfo"] = "Night shift, yard 2.";
            investigation["summary"] = "A contractor's vehicle.";
            investigation["completionDate"] = DateTime.Today.ToString("o");
            this.Api.Store.Save("investigation", investigation, investigationId);
            await this.CreateAsync("investigationevent", new { investigationId, description = "Collision", isIncident = true });
            await this.CreateAsync("investigationuser", new { investigationId, userId = AdminId });
            var cometFactor = this.Api.Store.Get("investigationcometfactor", cometFactorId);
            cometFactor["thirdPartyOptOutJustification"] = "Outside our control.";
            this.Api.Store.Save("investigationcometfactor", cometFactor, cometFactorId);
            return investigationId;
        }
    }
}
