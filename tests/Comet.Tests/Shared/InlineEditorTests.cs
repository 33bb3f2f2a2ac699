/*
 * Renders the inline text editor with its value and editing state held in local variables, as a
 * parent would through two-way binding. It checks that Save passes the typed text back while
 * Cancel keeps the old text, both ending the edit, and that a required editor left empty neither
 * saves nor hides its validation message.
 */
using Bunit;
using Xunit;
using Comet.Shared.InlineEditor;
using Comet.Tests.Infrastructure;

namespace Comet.Tests.Shared
{
    /// <summary>
    /// The inline text editor: edit, then save or cancel; the parent holds the value and the editing state.
    /// </summary>
    public class InlineEditorTests : CometTestContext
    {
        public InlineEditorTests(ApiServer api) : base(api)
        {
        }

        [Theory]
        [InlineData("Save", "Crane failure", "Crane failure")]
        [InlineData("Cancel", "Crane failure", "Crane fault")]
        public void Editor_SavesOrCancelsTheEdit(string button, string typed, string expected)
        {
            var value = "Crane fault";
            var editing = false;
            var editor = this.Render<InlineTextEditor>(p => p
                .Add(e => e.Value, value)
                .Add(e => e.ValueChanged, v => value = v)
                .Add(e => e.IsEditing, editing)
                .Add(e => e.IsEditingChanged, v => editing = v));

            editor.Find("button[title='Edit']").Click();
            Assert.True(editing);
            // The callback only changed the local flag, so the component is rendered again with it
            // to show the input, as a bound parent would.
            editor.Render(p => p.Add(e => e.IsEditing, editing));

            editor.Find("input").Change(typed);
            editor.Find($"button[title='{button}']").Click();

            Assert.False(editing);
            // With Cancel the typed text is dropped, so the value stays as it began.
            Assert.Equal(expected, value);
        }

        [Fact]
        public void RequiredEditor_KeepsEditingWithAnEmptyValue()
        {
            var saved = false;
            var editor = this.Render<InlineTextEditor>(p => p
                .Add(e => e.Value, "Crane fault")
                .Add(e => e.Label, "Title")
                .Add(e => e.Required, true)
                .Add(e => e.IsEditing, true)
                .Add(e => e.ValueChanged, _ => saved = true));

            editor.Find("input").Change("");
            editor.Find("button[title='Save']").Click();

            // An empty value in a required editor must not reach ValueChanged.
            Assert.False(saved);
            Assert.NotEmpty(editor.FindAll(".validation-message"));
        }
    }
}
