/*
 * Looks up a worksheet range by address and returns null instead of throwing when the address
 * cannot be resolved.
 */
using System;

namespace RenreRio.Plugin.Excel.Extensions
{
    using Excel = Microsoft.Office.Interop.Excel;

    public static class WorksheetExtensions
    {
        public static Excel.Range GetRange(this Excel.Worksheet worksheet, string cell)
        {
            try
            {
                return worksheet.Range[cell];
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
