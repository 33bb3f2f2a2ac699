namespace Comet.Common.Constants
{
    /// <summary>
    /// The direction in which a comet factor is moved in the factor order.
    /// </summary>
    public static class IncrementConstant
    {
        public const string Up = "Up";

        public const string Down = "Down";
    }
}
