/*
 * Uses the case pages as a user would: each test seeds the risk matrix, usually a case as well,
 * and then clicks through the rendered page. It checks that an unnamed new case is refused without
 * storing anything. It checks that requesting approval of an unclassified case lists the missing
 * classification and stores no review. It checks that a file uploaded from the case actions
 * reaches the case's attachments, and that the reporting page frames a report page the test can
 * fetch.
 */
using System.Text.Json.Nodes;
using Bunit;
using Xunit;
using Comet.Application.IncidentManagement.Dashboard;
using Comet.Application.IncidentManagement.Reporting;
using Comet.Application.IncidentManagement.Workflow.Step3;
using Comet.Application.IncidentManagement.Workflow.Step5;
using Comet.Tests.Infrastructure;
using Microsoft.AspNetCore.Components.Forms;

namespace Comet.Tests.IncidentManagement
{
    /// <summary>
    /// The case pages behind the IncidentManagement flag, rendered directly (inside the case layout
    /// with its toolbar) and used as a user uses them, over cases written into the API stand-in.
    /// </summary>
    public class CaseWorkflowTests : IncidentManagementTestContext
    {
        public CaseWorkflowTests(ApiServer api) : base(api)
        {
            this.SeedRiskMatrixSnapshot();
        }

        [Fact]
        public async Task Dashboard_ANewCaseNeedsItsName()
        {
            await this.SignInAsync();
            var page = this.RenderPage<CaseDashboard>();

            // The case count is taken before the dialog opens, so the final check proves the
            // refused save stored nothing.
            var cases = this.Records("case").Count;
            ClickInPage(page, "Create Case");
            // Waiting for the work activity label makes sure the dialog is drawn before Save is
            // clicked.
            this.WaitForDialogText("Work activity being undertaken*");
            this.ClickInDialog("Save");
            this.WaitForDialogText("The Name field is required.");
            Assert.Equal(cases, this.Records("case").Count);
        }

        [Fact]
        public async Task ReviewAndApproval_OfAnUnclassifiedCase_ListsWhatIsMissingAndRequestsNothing()
        {
            await this.SignInAsync();
            // The CaseApproval setting is stored as the text True under a fresh id.
            this.Api.Store.Save("systemsetting", new JsonObject { ["CaseApproval"] = "True" }, Guid.NewGuid());
            var caseId = this.SeedCase();
            var page = this.RenderCase<CaseReviewAndApproval>(caseId);

            ClickInPage(page, "Request Approval");

            this.WaitForDialogText("You need to classify the Case before sending it for approval.");
            // No casereview record may be stored when the requirements are not met.
            Assert.Empty(this.Records("casereview"));
        }

        [Fact]
        public async Task Attachments_UploadedToTheCase()
        {
            await this.SignInAsync();
            var caseId = this.SeedCase();
            var page = this.RenderCase<CaseActions>(caseId);

            ClickInPage(page, "Attachments");
            // The empty gallery is awaited first, so the file input exists before the upload.
            this.Dialogs.WaitForAssertion(() => this.Dialogs.Find(".image-gallery-empty"), Wait);
            this.Dialogs.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText("Photo of the stairs", "stairs.txt", contentType: "text/plain"));

            // The attachment must be stored against this case before its file name is looked for
            // in the dialog.
            await this.WaitForStoreAsync("caseattachment", a => a.Any(r => Text(r, "caseId") == caseId.ToString()));
            this.WaitForDialogText("stairs.txt");
        }

        [Fact]
        public async Task Reporting_EmbedsTheIncidentManagementReport()
        {
            await this.SignInAsync();

            var page = this.RenderPage<IncidentManagementReport>();

            // The frame shows the stand-in's page for the report (Power BI itself is an outside service).
            page.WaitForAssertion(() => Assert.NotNull(page.Find("iframe[title='IncidentManagementReport']").GetAttribute("src")), Wait);
            // The frame's src is fetched over HTTP, proving it points at a page that answers with
            // the report's heading.
            Assert.Contains("<h1>IncidentManagementReport</h1>", await this.Http.GetStringAsync(page.Find("iframe[title='IncidentManagementReport']").GetAttribute("src")));
        }
    }
}
