using Comet.Common.Extensions;

namespace Comet.Common.Enums
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The member's name with its words spaced out, for example ManagerReview gives
        /// "Manager Review".
        /// </summary>
        public static string GetDescription<T>(this T value) where T : struct, Enum => value.ToString().PadWords();
    }
}
