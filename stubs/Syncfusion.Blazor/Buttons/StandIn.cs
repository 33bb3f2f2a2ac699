// Shared by the stand-ins for the Syncfusion Blazor buttons, inputs, drop-downs, pickers and navigations.
using System.ComponentModel;
using System.Globalization;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Syncfusion.Blazor.Buttons
{
    internal static class StandIn
    {
        // Later dictionaries win, like attributes written later on an element.
        public static Dictionary<string, object> Merge(params IReadOnlyDictionary<string, object>[] sources)
        {
            Dictionary<string, object> result = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (IReadOnlyDictionary<string, object> source in sources)
            {
                if (source == null)
                    continue;
                foreach (KeyValuePair<string, object> pair in source)
                    result[pair.Key] = pair.Value;
            }
            return result;
        }

        public static string Classes(params string[] classes) =>
            string.Join(" ", classes.Where(c => !string.IsNullOrWhiteSpace(c)));

        // A drop-down's box, drawn as a div, has the look of the browser's own text box (the SfTextBox stand-in's input),
        // greyed when disabled, and the height of a line: one with no placeholder and nothing picked is still seen and clicked.
        public static string InputBoxStyle(bool enabled) =>
            "min-height: 1.5em; padding: 1px 2px; " + (enabled
                ? "border: 2px inset rgb(118, 118, 118); background-color: #fff;"
                : "border: 2px inset rgba(118, 118, 118, 0.3); background-color: rgba(239, 239, 239, 0.3);");

        // A raw onchange handler given to a component runs too, after the bound value is set (Blazor does not bubble
        // the input's change up to the wrapper that carries it).
        public static Task RaiseOnChangeAsync(IReadOnlyDictionary<string, object> attributes, ChangeEventArgs args) =>
            attributes?.GetValueOrDefault("onchange") is EventCallback<ChangeEventArgs> onChange ? onChange.InvokeAsync(args) : Task.CompletedTask;

        // Inside an EditForm the bound field is validated again as it changes, as the Syncfusion inputs do.
        public static void NotifyFieldChanged<T>(EditContext editContext, Expression<Func<T>> valueExpression)
        {
            if (valueExpression != null)
                editContext?.NotifyFieldChanged(FieldIdentifier.Create(valueExpression));
        }

        public static T FromString<T>(string text)
        {
            if (string.IsNullOrEmpty(text))
                return default;
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type == typeof(string))
                return (T)(object)text;
            return (T)TypeDescriptor.GetConverter(type).ConvertFromString(null, CultureInfo.InvariantCulture, text);
        }

        public static object FromString(Type type, string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type == typeof(string) ? text : TypeDescriptor.GetConverter(type).ConvertFromString(null, CultureInfo.InvariantCulture, text);
        }

        public static string ToText(object value) =>
            value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);

        // Reads a property (or dotted path) of a data item by name; without a name the item itself.
        public static object Read(object item, string field)
        {
            if (item == null || string.IsNullOrEmpty(field))
                return item;
            object current = item;
            foreach (string part in field.Split('.'))
            {
                if (current == null)
                    return null;
                System.Reflection.PropertyInfo property = current.GetType().GetProperty(part);
                if (property == null)
                    return null;
                current = property.GetValue(current);
            }
            return current;
        }
    }
}
