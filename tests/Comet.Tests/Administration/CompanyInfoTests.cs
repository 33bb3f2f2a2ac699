/*
 * Checks the company details page, which edits a single stored record. A name set through the API
 * must appear in the form, empty and malformed fields must be rejected with messages, and valid
 * values must be saved back into that same record.
 */
using System.Net.Http.Json;
using Bunit;
using Xunit;
using Comet.Tests.Infrastructure;
using CompanyInfoPage = Comet.Application.Pages.Admin.CompanyInfo.CompanyInfo;

namespace Comet.Tests.Administration
{
    /// <summary>
    /// /admin/companyinfo: the company's contact details, checked and saved.
    /// </summary>
    public class CompanyInfoTests : AdminPageTests
    {
        public CompanyInfoTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Save_RequiresTheCompanyDetails_ThenStoresThem()
        {
            // The page edits the one stored record; a name stored first shows once the page has read it.
            var record = (await this.ListAsync("companyinfo")).Single();
            (await this.Http.PutAsJsonAsync($"companyinfo/{Text(record, "companyInfoId")}", new { contactCompany = "Old name" })).EnsureSuccessStatusCode();
            var page = this.RenderPage<CompanyInfoPage>();
            // The page reads the record asynchronously, so the test waits for Old name before
            // editing the field.
            page.WaitForAssertion(() => Assert.Equal("Old name", Field(page, "Company Name*").GetAttribute("value")), Wait);

            // Clearing the name and saving must show its required message before any other field
            // is filled.
            Field(page, "Company Name*").Change("");
            ClickInPage(page, "Save");
            page.WaitForAssertion(() => Assert.Contains("Please enter a Company Name", page.Markup), Wait);

            Field(page, "Company Name*").Change("Comet Energy");
            Field(page, "Contact Number*").Change("0100 200 300");
            // Every other field is valid here, so the only message expected comes from the
            // malformed email.
            Field(page, "Company Email Address*").Change("not an address");
            Field(page, "Company Website*").Change("https://comet.local");
            ClickInPage(page, "Save");
            page.WaitForAssertion(() => Assert.Contains("Please enter a valid Email Address", page.Markup), Wait);

            Field(page, "Company Email Address*").Change("contact@comet.local");
            ClickInPage(page, "Save");

            // Count == 1 shows the save updated the existing record rather than adding a second
            // one.
            await this.WaitForApiAsync("companyinfo", records => records.Count == 1 && Text(records[0], "contactCompany") == "Comet Energy"
                && Text(records[0], "contactEmail") == "contact@comet.local" && Text(records[0], "contactWebsite") == "https://comet.local");
        }

        /// <summary>
        /// Retries until an input with the given placeholder has rendered, then returns it; Find
        /// throws while no element matches, which WaitForAssertion treats as a failed attempt.
        /// </summary>
        private static AngleSharp.Dom.IElement Field(IRenderedComponent<CompanyInfoPage> page, string placeholder)
        {
            page.WaitForAssertion(() => page.Find($"input[placeholder='{placeholder}']"), Wait);
            return page.Find($"input[placeholder='{placeholder}']");
        }
    }
}
