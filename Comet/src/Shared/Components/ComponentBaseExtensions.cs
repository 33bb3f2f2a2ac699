using Microsoft.AspNetCore.Components;

namespace Comet.Shared.Components;

/// <summary>
/// Builds css class lists in markup: a class that applies only when a condition holds.
/// </summary>
public static class ComponentBaseExtensions
{
    public static string IfClass(this ComponentBase component, bool condition, string cssClass)
    {
        return condition ? cssClass : string.Empty;
    }

    public static string Classes(this ComponentBase component, params string[] cssClasses)
    {
        return string.Join(" ", cssClasses.Where(c => !string.IsNullOrWhiteSpace(c)));
    }
}
