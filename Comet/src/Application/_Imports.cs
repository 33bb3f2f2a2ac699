/*
 * Declares a component class carrying a Layout attribute that points to MainLayout.
 */
using Microsoft.AspNetCore.Components;

namespace Comet.Application
{
    [Layout(typeof(Shared.MainLayout))]
    public class _Imports : Microsoft.AspNetCore.Components.ComponentBase
    {
    }
}
