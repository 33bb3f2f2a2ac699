using AngleSharp.Dom;
using Blazored.LocalStorage;
using Bunit;
using Comet.DialogSystem;
using Comet.Services.Interface;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using InvestigationResources = Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation;

namespace Comet.Tests.Infrastructure
{
    public abstract partial class CometTestContext
    {
        private static readonly TimeSpan DialogWait = TimeSpan.FromSeconds(10);

        /// <summary>
        /// A new investigation made as a user makes one, signed in: the Investigate dashboard's "Create investigation" dialog
        /// filled in (its name, a location set up as the Locations page sets one up, a type, the format, the lead if another than the
        /// dialog's choice of the signed-in user) and saved. The dialog goes on to the investigation's first page, whose address
        /// names it; what was rendered for it is disposed, so the test renders its own pages.
        /// </summary>
        protected async Task<Guid> CreateInvestigationThroughDialogAsync(string name, string format = "COM", string lead = null)
        {
            var location = $"{name} site {Guid.NewGuid():N}";
            await this.Services.GetRequiredService<Comet.RestServices.Interfaces.ILocationRestService>().PostAsync(new Comet.Model.Location.LocationUpdateModel { Name = location });
            // The COMET Lite advice is shown once per browser; this one has seen it.
            await this.Services.GetRequiredService<ILocalStorageService>().SetItemAsync("c60seen", true);
            var host = this.Render<ModalDialogHost>();
            var navigation = this.Services.GetRequiredService<NavigationManager>();
            var before = navigation.Uri;
            await host.InvokeAsync(() => { _ = this.Services.GetRequiredService<ICometModalUiService>().ShowNewInvestigationModal(); });

            Field(host, InvestigationResources.InvestigationNameReq).QuerySelector("input").Change(name);
            PickInField(host, InvestigationResources.LocationReq, location);
            PickInField(host, InvestigationResources.TypeReq, "SAF");
            host.WaitForAssertion(() => Field(host, InvestigationResources.InvestigationFormatReq).QuerySelector($"input[value='{format}']").Change(format), DialogWait);
            if (lead is not null)
            {
                PickInField(host, InvestigationResources.LeadInvestigator, lead);
            }

            host.WaitForAssertion(() => host.FindAll("button").First(b => b.TextContent.Trim() == InvestigationResources.Create).Click(), DialogWait);
            // The dialog goes on once the create is answered, after its last render.
            for (var until = DateTime.UtcNow + DialogWait; navigation.Uri == before || !System.Text.RegularExpressions.Regex.IsMatch(navigation.Uri, "/[0-9a-f-]{36}$"); await Task.Delay(20))
            {
                Assert.True(DateTime.UtcNow < until, "The dialog never went on to the new investigation.");
            }
            await this.DisposeComponentsAsync();
            return Guid.Parse(navigation.Uri[^36..]);
        }

        /// <summary>The dialog's form column that holds the field with the given label.</summary>
        protected static IElement Field<T>(IRenderedComponent<T> root, string label) where T : IComponent
        {
            root.WaitForAssertion(() => Assert.Contains(root.FindAll("div.col-md-6"), c => c.QuerySelector(".label-container label")?.TextContent.Trim() == label), DialogWait);
            return root.FindAll("div.col-md-6").First(c => c.QuerySelector(".label-container label")?.TextContent.Trim() == label);
        }

        /// <summary>Opens the drop-down of the labelled field and picks the item showing the given text.</summary>
        protected static void PickInField<T>(IRenderedComponent<T> root, string label, string item) where T : IComponent
        {
            root.WaitForAssertion(() => Field(root, label).QuerySelector("[role='combobox']").Click(), DialogWait);
            root.WaitForAssertion(() => Field(root, label).QuerySelectorAll("li.e-list-item").First(li => li.TextContent.Contains(item)).Click(), DialogWait);
        }
    }
}
