/*
 * Description limits of 75 for events and 135 for event data, compiled into callers as constants.
 */
namespace Comet.Constants
{
    public static class TextFieldLimits
    {
        public const int EventDescriptionLimit = 75;
        public const int EventDataDescriptionLimit = 135;
    }
}
