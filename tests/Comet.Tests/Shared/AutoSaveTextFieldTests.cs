/*
 * Renders the auto-save field in single-line mode with an OnSave callback that records every value
 * it receives and reports success. Each test then types into the input and waits for the saved
 * notice. The second test checks that two quick changes save only the last one.
 */
using Bunit;
using Xunit;
using Comet.Shared.Components.AutoSaveTextField;
using Comet.Tests.Infrastructure;

namespace Comet.Tests.Shared
{
    /// <summary>
    /// The single-line auto-save field: a pause after typing saves what was typed.
    /// </summary>
    public class AutoSaveTextFieldTests : CometTestContext, IAsyncLifetime
    {
        /// <summary>
        /// Upper bound for each WaitForAssertion, since a save happens only after a pause.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        public AutoSaveTextFieldTests(ApiServer api) : base(api)
        {
        }

        /// <summary>
        /// No setup is needed; only the asynchronous disposal matters.
        /// </summary>
        public Task InitializeAsync() => Task.CompletedTask;

        // The field's view model disposes only asynchronously, as the browser's scope does.
        async Task IAsyncLifetime.DisposeAsync() => await this.DisposeAsync();

        [Fact]
        public void Field_SavesAfterTyping_AndSaysSo()
        {
            // The lock keeps additions consistent should OnSave run off the test thread.
            var saved = new List<string>();
            var field = this.Render<AutoSaveTextField>(p => p
                .Add(f => f.SingleLine, true)
                .Add(f => f.OnSave, v => { lock (saved) { saved.Add(v); } return Task.FromResult(true); }));

            field.Find("input").Change("Guard rail missing");

            field.WaitForAssertion(() => Assert.Contains("Changes saved", field.Markup), Wait);
            Assert.Equal(new[] { "Guard rail missing" }, saved);
        }

        [Fact]
        public void Field_SavesOnlyTheLastOfQuickChanges()
        {
            var saved = new List<string>();
            var field = this.Render<AutoSaveTextField>(p => p
                .Add(f => f.SingleLine, true)
                .Add(f => f.OnSave, v => { lock (saved) { saved.Add(v); } return Task.FromResult(true); }));

            field.Find("input").Change("Guard");
            field.Find("input").Change("Guard rail");

            field.WaitForAssertion(() => Assert.Contains("Changes saved", field.Markup), Wait);
            // Waits past the notice for a possible late save; finding only "Guard rail" a second
            // later shows the first change was dropped, not merely delayed.
            Thread.Sleep(1000);
            Assert.Equal(new[] { "Guard rail" }, saved);
        }
    }
}
