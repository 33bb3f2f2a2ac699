/*
 * Renders nothing, because its render method adds no content of any kind.
 */
using Microsoft.AspNetCore.Components;

namespace Comet.Shared.Components.Notepad;

public class CometLiteNotepadOutcomes : ComponentBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
    }
}
