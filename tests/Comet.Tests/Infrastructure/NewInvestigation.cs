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
        /// dialog's choice of the signed-in user, the privileged box if asked, an expert extension and its investigation if given) and saved. The dialog goes on to the investigation's
        /// first page, whose address names it; what was rendered for it is disposed, so the test renders its own pages.
        /// </summary>
        protected async Task<Guid> CreateInvestigationThroughDialogAsync(string name, string format = "COM", string lead = null, bool privileged = false, string extension = null, string extensionInvestigation = null)
        {
            var location = $"{name} site {Guid.NewGuid():N}";
            await this.Services.GetRequiredService<Comet.RestServices.Interfaces.ILocationRestService>().PostAsync(new Comet.Model.Location.LocationUpdateModel { Name = location });
            // The COMET Lite advice is shown once per browser; this one has seen it.
            await this.Services.GetRequiredService<ILocalStorageService>().SetItemAsync("c60seen", true);
            var host = this.Render<ModalDialogHost>();
            var navigation = this.Services.GetRequiredService<NavigationManager>();
            var before = navigation.Uri;
            await host.InvokeAsync(() => { _ = this.Services.GetRequiredService<ICometModalUiService>().ShowNewInvestigationModal(); });

            await InFieldAsync(host, InvestigationResources.InvestigationNameReq, "input", input => input.Change(name));
            await PickInFieldAsync(host, InvestigationResources.LocationReq, location);
            await PickInFieldAsync(host, InvestigationResources.TypeReq, "Safety");
            await InFieldAsync(host, InvestigationResources.InvestigationFormatReq, $"input[value='{format}']", radio => radio.Change(format));
            WaitForLead(host);
            if (lead is not null)
            {
                await PickInFieldAsync(host, InvestigationResources.LeadInvestigator, lead);
            }

            if (extension is not null)
            {
                await PickInFieldAsync(host, InvestigationResources.ImportExpertExtensions, extension);
                await PickInFieldAsync(host, InvestigationResources.SelectExpertExtensionsInvestigation, extensionInvestigation);
            }

            if (privileged)
            {
                await host.InvokeAsync(() => host.Find(".privileged-checkbox-container input[type='checkbox']").Change(true));
            }

            await ClickAsync(host, InvestigationResources.Create);
            if (privileged)
            {
                // A privileged investigation's dialog closes without going on to its page; it is found by its name.
                for (var until = DateTime.UtcNow + DialogWait; !this.Api.Store.All("investigation").Any(i => i["name"]?.ToString() == name); await Task.Delay(20))
                {
                    Assert.True(DateTime.UtcNow < until, $"No investigation {name} was made.");
                }

                await this.DisposeComponentsAsync();
                return CometApi.DocumentStore.IdOf("investigation", this.Api.Store.All("investigation").Last(i => i["name"]?.ToString() == name)).Value;
            }

            await this.WaitForAddressAsync(uri => uri != before && System.Text.RegularExpressions.Regex.IsMatch(uri, "/[0-9a-f-]{36}$"));
            await this.DisposeComponentsAsync();
            return Guid.Parse(navigation.Uri[^36..]);
        }

        /// <summary>
        /// Waits until the address is one the condition takes: a dialog goes on once its save is answered, after its last render.
        /// </summary>
        protected async Task WaitForAddressAsync(Func<string, bool> condition)
        {
            var navigation = this.Services.GetRequiredService<NavigationManager>();
            for (var until = DateTime.UtcNow + DialogWait; !condition(navigation.Uri); await Task.Delay(20))
            {
                Assert.True(DateTime.UtcNow < until, $"The address stayed {navigation.Uri}.");
            }
        }

        /// <summary>
        /// Waits until the investigation dialog shows a lead: the signed-in user, once its lookup of the users for the location and type is answered.
        /// </summary>
        protected static void WaitForLead<T>(IRenderedComponent<T> root) where T : IComponent =>
            root.WaitForAssertion(() => Assert.NotEmpty(Field(root, InvestigationResources.LeadInvestigator).QuerySelector("[role='combobox']").TextContent.Trim()), DialogWait);

        /// <summary>The dialog's form column that holds the field with the given label.</summary>
        protected static IElement Field<T>(IRenderedComponent<T> root, string label) where T : IComponent =>
            root.FindAll("div.col-md-6").FirstOrDefault(c => c.QuerySelector(".label-container label")?.TextContent.Trim() == label);

        /// <summary>
        /// Acts on the element of the labelled field once shown, found and acted on in one go (the dialog renders again as it loads).
        /// </summary>
        protected static async Task InFieldAsync<T>(IRenderedComponent<T> root, string label, string selector, Action<IElement> act) where T : IComponent
        {
            root.WaitForAssertion(() => Assert.NotNull(Field(root, label)?.QuerySelector(selector)), DialogWait);
            await root.InvokeAsync(() => act(Field(root, label).QuerySelector(selector)));
        }

        /// <summary>Opens the drop-down of the labelled field and picks the item showing the given text.</summary>
        protected static async Task PickInFieldAsync<T>(IRenderedComponent<T> root, string label, string item) where T : IComponent
        {
            await InFieldAsync(root, label, "[role='combobox']", combobox => combobox.Click());
            root.WaitForAssertion(() => Assert.Contains(Field(root, label).QuerySelectorAll("li.e-list-item"), li => li.TextContent.Contains(item)), DialogWait);
            await root.InvokeAsync(() => Field(root, label).QuerySelectorAll("li.e-list-item").First(li => li.TextContent.Contains(item)).Click());
        }

        /// <summary>Clicks the button of the given text once shown, found and clicked in one go (the page renders again as it reads).</summary>
        protected static async Task ClickAsync<T>(IRenderedComponent<T> root, string text) where T : IComponent
        {
            root.WaitForAssertion(() => Assert.Contains(root.FindAll("button"), b => b.TextContent.Trim() == text), DialogWait);
            await root.InvokeAsync(() => root.FindAll("button").First(b => b.TextContent.Trim() == text).Click());
        }
    }
}
