using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using AngleSharp.Dom;
using Bunit;
using Xunit;
using Comet.DialogSystem;
using Comet.Tests.Infrastructure;
using Microsoft.AspNetCore.Components;

namespace Comet.Tests.Administration
{
    /// <summary>
    /// An administration page rendered with the dialog host beside it, as the layout places it, so
    /// the page's dialogs open and are answered as a user answers them.
    /// </summary>
    public abstract class AdminPageTests : CometTestContext
    {
        protected static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        protected AdminPageTests(ApiServer api) : base(api)
        {
        }

        protected IRenderedComponent<ModalDialogHost> Dialogs { get; private set; }

        protected HttpClient Http => new HttpClient { BaseAddress = this.Api.BaseAddress };

        protected IRenderedComponent<TPage> RenderPage<TPage>() where TPage : IComponent => this.RenderPage<TPage>(_ => { });

        protected IRenderedComponent<TPage> RenderPage<TPage>(Action<ComponentParameterCollectionBuilder<TPage>> parameters) where TPage : IComponent
        {
            this.Dialogs = this.Render<ModalDialogHost>();
            return this.Render(parameters);
        }

        /// <summary>Clicks the page's button whose text is the given one, once it is shown.</summary>
        protected static void ClickInPage<TPage>(IRenderedComponent<TPage> page, string text) where TPage : IComponent
        {
            page.WaitForAssertion(() => Assert.NotNull(Button(page, text)), Wait);
            Button(page, text).Click();
        }

        /// <summary>Clicks the button of the grid row that shows the given text.</summary>
        protected static void ClickInRow<TPage>(IRenderedComponent<TPage> page, string rowText, string text) where TPage : IComponent
        {
            // The grid may render again between finding the button and clicking it; the click is retried then.
            page.WaitForAssertion(() => RowButton(page, rowText, text).Click(), Wait);
        }

        protected void ClickInDialog(string text)
        {
            this.Dialogs.WaitForAssertion(() => Button(this.Dialogs, text).Click(), Wait);
        }

        /// <summary>
        /// The input of the dialog's text box labelled with the given placeholder; for an edit dialog,
        /// once it shows the value the dialog loads (typing before the load is overwritten by it).
        /// </summary>
        protected IElement DialogInput(string placeholder, string loaded = null)
        {
            this.Dialogs.WaitForAssertion(() =>
            {
                var input = this.Dialogs.Find($"input[placeholder='{placeholder}']");
                Assert.True(loaded == null || input.GetAttribute("value") == loaded);
            }, Wait);
            return this.Dialogs.Find($"input[placeholder='{placeholder}']");
        }

        /// <summary>The dialog's text inputs, in the order the form shows them.</summary>
        protected IReadOnlyList<IElement> DialogInputs(int count)
        {
            this.Dialogs.WaitForAssertion(() => Assert.True(this.Dialogs.FindAll(".e-dialog input.e-input").Count >= count), Wait);
            return this.Dialogs.FindAll(".e-dialog input.e-input");
        }

        /// <summary>Opens the drop-down (or multi-select) shown with the given placeholder and picks the item.</summary>
        protected static void Pick<T>(IRenderedComponent<T> root, string placeholder, string item) where T : IComponent
        {
            root.WaitForAssertion(() => Assert.NotNull(DropDown(root, placeholder)), Wait);
            // Each element is found and used in one turn of the renderer: the form may render again
            // as it reads its lists.
            var place = -1;
            root.InvokeAsync(() =>
            {
                place = DropDowns(root).IndexOf(DropDown(root, placeholder));
                DropDowns(root)[place].QuerySelector("div.e-input").Click();
            }).GetAwaiter().GetResult();
            root.WaitForAssertion(() => Assert.NotNull(DropDownItem(root, placeholder, item)), Wait);
            root.InvokeAsync(() => DropDownItem(root, placeholder, item).Click()).GetAwaiter().GetResult();

            // A multi-select hands its picks over when focus leaves it, as it does when the user
            // goes on to the next field or button.
            root.InvokeAsync(() =>
            {
                if (DropDowns(root)[place].ClassList.Contains("e-multiselect"))
                {
                    DropDowns(root)[place].TriggerEvent("onfocusout", new Microsoft.AspNetCore.Components.Web.FocusEventArgs());
                }
            }).GetAwaiter().GetResult();
        }

        protected void WaitForDialogText(string text) =>
            this.Dialogs.WaitForAssertion(() => Assert.Contains(text, this.Dialogs.Markup), Wait);

        protected void WaitForDialogsClosed() =>
            this.Dialogs.WaitForAssertion(() => Assert.Empty(this.Dialogs.FindAll(".e-dialog")), Wait);

        protected async Task<JsonObject> CreateAsync(string resource, object body)
        {
            var response = await this.Http.PostAsJsonAsync(resource, body);
            response.EnsureSuccessStatusCode();
            return (JsonObject)JsonNode.Parse(await response.Content.ReadAsStringAsync());
        }

        protected async Task<List<JsonObject>> ListAsync(string resource) =>
            JsonNode.Parse(await this.Http.GetStringAsync(resource)).AsArray().OfType<JsonObject>().ToList();

        /// <summary>Waits until the API stand-in holds what the assertion asks of the resource's records.</summary>
        protected async Task WaitForApiAsync(string resource, Func<List<JsonObject>, bool> condition)
        {
            var until = DateTime.UtcNow + Wait;
            while (!condition(await this.ListAsync(resource)))
            {
                Assert.True(DateTime.UtcNow < until, $"The API stand-in's {resource} never met the condition.");
                await Task.Delay(50);
            }
        }

        /// <summary>
        /// Puts a record into the API stand-in's store directly, for resources the client only reads
        /// (the server writes them itself).
        /// </summary>
        protected void Seed(string resource, object record)
        {
            this.Api.Store.Save(resource, JsonSerializer.SerializeToNode(record, new JsonSerializerOptions(JsonSerializerDefaults.Web)).AsObject());
        }

        protected static string Text(JsonObject record, string property) => record[property]?.ToString();

        /// <summary>The id of the entry of the given code in the root-map or notepad library that the stand-in holds from its start.</summary>
        protected Guid LibraryId(string library, string code) =>
            CometApi.DocumentStore.IdOf(library, this.Api.Store.All(library).First(e => Text(e, "code") == code)).Value;

        private static IElement RowButton<T>(IRenderedComponent<T> root, string rowText, string text) where T : IComponent =>
            root.FindAll("tr").Where(r => r.TextContent.Contains(rowText))
                .SelectMany(r => r.QuerySelectorAll("button")).FirstOrDefault(b => b.TextContent.Trim() == text);

        private static List<IElement> DropDowns<T>(IRenderedComponent<T> root) where T : IComponent =>
            root.FindAll(".e-multiselect, .e-ddl").ToList();

        private static IElement DropDown<T>(IRenderedComponent<T> root, string placeholder) where T : IComponent =>
            DropDowns(root).FirstOrDefault(d => d.QuerySelector(".e-float-text, .e-placeholder")?.TextContent.Trim() == placeholder);

        private static IElement DropDownItem<T>(IRenderedComponent<T> root, string placeholder, string item) where T : IComponent =>
            DropDown(root, placeholder)?.QuerySelectorAll("li.e-list-item").FirstOrDefault(li => li.TextContent.Trim() == item);

        private static IElement Button<T>(IRenderedComponent<T> root, string text) where T : IComponent =>
            root.FindAll("button").FirstOrDefault(b => b.TextContent.Trim() == text);
    }
}
