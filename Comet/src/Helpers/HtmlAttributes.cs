/*
 * Holds shared UI settings and helpers. The settings are an accepted file extension string, an
 * attribute map for submit buttons, a denied tag list and an allowed CSS property list. The static
 * helpers build one-entry inline style dictionaries for icon colours and lift the height limit of
 * popups before they open. Every member is static, so callers share the same dictionary and array
 * instances.
 */
using Comet.Common.Enums;
using Syncfusion.Blazor.Popups;
using System.Collections.Generic;

namespace Comet.Helpers
{
    public class HtmlAttributes
    {
        /// <summary>
        /// This is one comma-separated string rather than an array, so it can be passed as a single
        /// attribute value.
        /// </summary>
        public const string AllowedExtensions = ".bmp, .gif, .jpeg, .jpg, .tex, .xls, .xlsx, .doc, .docx, .odt, .txt, .pdf, .png, .pptx, .ppt, .rtf, .avi, .mov, .mpg, .mpeg, .mp4, .wmv, .flv, .f4v, .mp3, .wma, .wav, .acc, .m4a, .flac";
        /// <summary>
        /// Attribute map that marks an element as type="submit".
        /// </summary>
        public static readonly Dictionary<string, object> Submit = new Dictionary<string, object>() { { "type", "submit" } };
        public static readonly string[] DeniedTags = new string[] { "img" };

        /// <summary>
        /// CSS property names listed individually. A shorthand such as "border" and its side
        /// variants each need their own entry.
        /// </summary>
        public static string[] AllowedStyles = new string[]
            {
                "background",
                "background-color",
                "border",
                "border-bottom",
                "border-left",
                "border-radius",
                "border-right",
                "border-style",
                "border-top",
                "border-width",
                "clear",
                "color",
                "cursor",
                "direction",
                "display",
                "float",
                "font",
                "font-family",
                "font-size",
                "font-weight",
                "font-style",
                "height",
                "left",
                "line-height",
                "margin",
                "margin-top",
                "margin-left",
                "margin-right",
                "margin-bottom",
                "max-height",
                "max-width",
                "min-height",
                "min-width",
                "overflow",
                "overflow-x",
                "overflow-y",
                "padding",
                "padding-bottom",
                "padding-left",
                "padding-right",
                "padding-top",
                "position",
                "right",
                "table-layout",
                "text-align",
                "text-decoration",
                "text-indent",
                "top",
                "vertical-align",
                "visibility",
                "white-space",
                "width"
            };

        /// <summary>
        /// Clearing MaxHeight removes the popup's height cap before it opens, so tall content is
        /// not limited to a fixed height.
        /// </summary>
        public static void BeforeOpen(BeforeOpenEventArgs args)
        {
            args.MaxHeight = null;
        }

        /// <summary>
        /// Each call builds a new dictionary, and the colour is inserted as given: "red" gives
        /// "color: red;".
        /// </summary>
        public static Dictionary<string, object> ScoreIcon(string colour)
        {
            return new Dictionary<string, object>() { { "style", $"color: {colour};" } };
        }

        public static Dictionary<string, object> InfluenceColour(InfluenceEnum.Influence influence)
        {
            var colour = "";

            // Likelihood is grey, Credibility is green and Barriers is red. Any other value leaves
            // colour empty and yields "color: ;".
            switch (influence)
            {
                case InfluenceEnum.Influence.Likelihood:
                    colour = "grey";
                    break;

                case InfluenceEnum.Influence.Credibility:
                    colour = "green";
                    break;

                case InfluenceEnum.Influence.Barriers:
                    colour = "red";
                    break;
            }

            return new Dictionary<string, object>() { { "style", $"color: {colour};" } };
        }
    }
}
