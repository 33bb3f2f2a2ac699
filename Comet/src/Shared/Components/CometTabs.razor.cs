using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Comet.Shared.Components;

/// <summary>
/// Display Tabbing for COMET Module
/// </summary>
public class CometTabs : ComponentBase
{
	#region Parameters

	/// <summary>
	/// The letters shown as tabs, one tab per letter
	/// </summary>
	private string cometString = "COMET";

	/// <summary>
	/// The current tab that the user has selected
	/// </summary>
	[Parameter]
	public int CurrentTab { get; set; }

	/// <summary>
	/// The parameter to manage the tab event
	/// </summary>
	[Parameter]
	public EventCallback<int> TabSelected { get; set; }

	#endregion

	/// <summary>
	/// Renders one tab per letter and marks the current one as selected
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// Tab indexes are zero based positions in the letter string, compared with CurrentTab.
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "tab-container");
		foreach (char letter in cometString)
		{
			// IndexOf returns the first match, so a letter that appeared twice would give both
			// tabs the same index; the current letters are all different.
			int index = cometString.IndexOf(letter);
			builder.OpenElement(2, "div");
			builder.AddAttribute(3, "class", "tab " + (index == CurrentTab ? "selected" : ""));
			// index is a fresh local each pass, so every handler keeps its own tab number.
			builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => TabSelected.InvokeAsync(index)));
			builder.AddContent(5, letter);
			builder.CloseElement();
		}
		builder.CloseElement();
	}
}
