namespace Comet.Common.Extensions
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The messages of the exception and of each inner exception, outermost first, each
        /// optionally led by the exception's type name and followed by its stack trace.
        /// </summary>
        public static string GetAllMessages(this Exception exception, bool includeTypeNames, bool includeStackTraces)
        {
            var messages = new List<string>();
            for (var current = exception; current != null; current = current.InnerException)
            {
                var message = includeTypeNames ? $"{current.GetType().Name}: {current.Message}" : current.Message;
                messages.Add(includeStackTraces ? $"{message}{Environment.NewLine}{current.StackTrace}" : message);
            }

            return string.Join(" ", messages);
        }
    }
}
