/*
 * Blazor component code-behind whose only input is the Text parameter supplied by its parent, laid
 * out with MainLayout.
 */
using Comet.Shared;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Investigation.ReviewAndAction;

[Layout(typeof(MainLayout))]
public partial class CometFactorMessagePanel : ComponentBase
{
	[Parameter]
	public string Text { get; set; }
}
