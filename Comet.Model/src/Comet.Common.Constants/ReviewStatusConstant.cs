namespace Comet.Common.Constants
{
    /// <summary>
    /// Review status codes, as ReviewModel.GetStatus gives them. The code base names the codes but
    /// gives no text or colour for them, so a code's description is the code itself.
    /// </summary>
    public static class ReviewStatusConstant
    {
        // No colour for a status is given anywhere in the code, so none is set here.
        public static readonly Dictionary<string, string> Colors = new Dictionary<string, string>
        {
            { "PEN", string.Empty },
            { "DUE", string.Empty },
            { "APP", string.Empty },
            { "REJ", string.Empty },
            { "CLO", string.Empty }
        };

        public static string GetDescription(string status, bool isApproval) => status;
    }
}
