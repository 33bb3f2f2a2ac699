// Global using directives

global using Syncfusion.Blazor;
global using Comet.Shared;

// CometFactor - Health Check
// CometFactor - Health Check End

// Reports
// Reports - End

//BA

global using Microsoft.AspNetCore.Components.Rendering;

// SignalR Inbound
using Microsoft.AspNetCore.Components;

namespace Comet.Reliability
{
    /// <summary>
    /// Component with an empty render tree; it has no markup of its own, so the global using
    /// directives above are what this file contributes to every file in the project.
    /// </summary>
    public class _Imports : ComponentBase
    {
        /// <summary>
        /// Left empty on purpose: rendering this component produces nothing. Markup added here
        /// would render wherever _Imports is used as a component.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
        }
    }
}
