namespace Comet.Common.Exceptions
{
    /// <summary>
    /// A failure of the application's own rules, as opposed to one from the framework.
    /// </summary>
    public class CometException : Exception
    {
        public CometException(string message) : base(message)
        {
        }
    }
}
