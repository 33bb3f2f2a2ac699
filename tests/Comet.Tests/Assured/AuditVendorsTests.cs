/*
 * Drives the audit vendors admin page through bUnit against the test API server. One test adds a
 * vendor after the empty-name check, and the other edits and then deletes a vendor created through
 * the API. Each change is confirmed in the API's stored list as well as in the page markup. A
 * change the page only draws, without storing it, therefore fails the test.
 */
using System.Reactive.Linq;
using Bunit;
using Comet.Services.Interface;
using Comet.Tests.Administration;
using Comet.Tests.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using AuditVendorsPage = Comet.Application.Assured.Admin.AuditVendors.AuditVendors;

namespace Comet.Tests.Assured
{
    /// <summary>
    /// /admin/auditvendors: the vendor list with its add (name required), edit and delete dialogs.
    /// </summary>
    public class AuditVendorsTests : AdminPageTests
    {
        public AuditVendorsTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Add_RequiresTheName_ThenCreatesTheVendor()
        {
            var page = this.RenderPage<AuditVendorsPage>();
            // The page's list, once loaded (an empty list looks the same before); a load answered after the add would drop the vendor.
            await this.Services.GetRequiredService<IAuditVendorsUiService>().AuditVendors.FirstAsync().Timeout(Wait);

            ClickInPage(page, "Create Vendor");
            // Save with the name still empty must be refused with the message while the dialog
            // stays open; the name is then typed into that same dialog.
            this.ClickInDialog("Save");
            this.WaitForDialogText("Vendor Name cannot be empty.");

            this.DialogInput("Vendor Name").Change("North Sea Inspections");
            this.ClickInDialog("Save");

            // The API's list is checked first, so the test proves the vendor was stored and not
            // only drawn on the page.
            await this.WaitForApiAsync("auditvendor", vendors => vendors.Any(v => Text(v, "name") == "North Sea Inspections"));
            page.WaitForAssertion(() => Assert.Contains("North Sea Inspections", page.Markup), Wait);
        }

        [Fact]
        public async Task Edit_ThenDelete_ChangeTheVendorInTheApi()
        {
            var vendor = await this.CreateAsync("auditvendor", new { name = "Harbour Audits" });
            var page = this.RenderPage<AuditVendorsPage>();
            page.WaitForAssertion(() => Assert.Contains("Harbour Audits", page.Markup), Wait);

            ClickInRow(page, "Harbour Audits", "Edit");
            this.DialogInput("Vendor Name", "Harbour Audits").Change("Harbour Audits Ltd");
            this.ClickInDialog("Save");
            // Matching the created vendor's id as well as the new name shows the row was updated
            // in place, not a second vendor added.
            await this.WaitForApiAsync("auditvendor", vendors => vendors.Any(v => Text(v, "auditVendorId") == Text(vendor, "auditVendorId") && Text(v, "name") == "Harbour Audits Ltd"));

            // The edit dialog must be gone before Delete is clicked, so the Yes clicked next
            // belongs to the delete confirmation.
            this.WaitForDialogsClosed();
            page.WaitForAssertion(() => Assert.Contains("Harbour Audits Ltd", page.Markup), Wait);
            ClickInRow(page, "Harbour Audits Ltd", "Delete");
            this.ClickInDialog("Yes");
            // All holds once no row carries the vendor's id, which an empty list also meets.
            await this.WaitForApiAsync("auditvendor", vendors => vendors.All(v => Text(v, "auditVendorId") != Text(vendor, "auditVendorId")));
        }
    }
}
