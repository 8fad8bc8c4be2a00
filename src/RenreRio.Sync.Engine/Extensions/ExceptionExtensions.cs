/*
 * Joins an exception's message and those of all its inner exceptions, outermost first, one per
 * line; a null exception yields a fixed notice instead.
 */
using System;
using System.Text;

namespace RenreRio.Sync.Engine.Extensions
{
    public static class ExceptionExtensions
    {
        public static string GetInnerExceptions(this Exception ex)
        {
            if (ex == null)
                return "Exception is null";

            var builder = new StringBuilder();
            builder.AppendLine(ex.Message);

            for (Exception inner = ex.InnerException; inner != null; inner = inner.InnerException) {
                builder.AppendLine(inner.Message);
            }

            return builder.ToString();
        }
    }
}
