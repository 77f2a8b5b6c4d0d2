using System;
using System.Text;
using CALDAVIO.Framework.Classes.Log;

namespace CALDAVIO.Framework
{
    internal static class Helpers
    {
        /// <summary>
        /// Builds the text of a new exception from the message and those of the exception and its
        /// inner exceptions, and writes it to the log.
        /// </summary>
        public static string PrintException(this Exception e, string message)
        {
            var text = new StringBuilder(message);
            for (var ex = e; ex != null; ex = ex.InnerException)
            {
                text.Append(" ").Append(ex.Message);
            }

            Logger.GetInstance.Log(text.ToString(), LogLevel.ERROR);
            return text.ToString();
        }
    }
}
