using System.ComponentModel;
using System.Reflection;
using Comet.Common.Extensions;

namespace Comet.Common.Enums
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The Description of the member (of any of its value's names), or else its name with its words
        /// spaced out, for example ManagerReview gives "Manager Review".
        /// </summary>
        public static string GetDescription<T>(this T value) where T : struct, Enum =>
            typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => value.Equals(f.GetValue(null)))
                .Select(f => f.GetCustomAttribute<DescriptionAttribute>()?.Description)
                .FirstOrDefault(d => d != null) ?? value.ToString().PadWords();
    }
}
