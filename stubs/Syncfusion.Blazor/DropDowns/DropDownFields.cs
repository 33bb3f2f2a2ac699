// Shared by the Syncfusion Blazor drop-down stand-ins: how a data item's text, value and group are read.
using Syncfusion.Blazor.Buttons;

namespace Syncfusion.Blazor.DropDowns
{
    internal interface IDropDownFieldHost
    {
        DropDownFields Fields { get; set; }
    }

    internal sealed class DropDownFields
    {
        public string Text { get; set; }

        public string Value { get; set; }

        public string GroupBy { get; set; }

        public string TextOf(object item) => StandIn.ToText(StandIn.Read(item, this.Text ?? this.Value));

        public object ValueOf(object item) => StandIn.Read(item, this.Value ?? this.Text);

        public string GroupOf(object item) => string.IsNullOrEmpty(this.GroupBy) ? null : StandIn.ToText(StandIn.Read(item, this.GroupBy));

        public static T Convert<T>(object value) =>
            value is T typed ? typed : value == null ? default : StandIn.FromString<T>(StandIn.ToText(value));

        public static bool SameValue(object left, object right) =>
            Equals(left, right) || (left != null && right != null && StandIn.ToText(left) == StandIn.ToText(right));
    }
}
