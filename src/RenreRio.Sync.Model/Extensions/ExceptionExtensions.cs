/*
 * Flattens an exception chain into one string, one message per line, outermost first; a null
 * exception yields a fixed text.
 */
using System;
using System.Text;

namespace RenreRio.Sync.Model.Extensions
{
    public static class ExceptionExtensions
    {
        public static string GetInnerExceptions(this Exception ex)
        {
            if (ex == null)
                return "Exception is null";

            var result = new StringBuilder();
            result.AppendLine(ex.Message);
            for (var inner = ex.InnerException; inner != null; inner = inner.InnerException)
            {
                result.AppendLine(inner.Message);
            }

            return result.ToString();
        }
    }
}
