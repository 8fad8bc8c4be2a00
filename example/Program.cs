/*
 * Runs the add-in outside Excel: fills a stub workbook from a CSV file and starts ThisAddIn
 * against an Application whose active workbook and sheet are that workbook and sheet. It then
 * drives the ribbon object by reflection to print what GetCustomUI returns, report the button
 * image's size and press the export button, and finally shuts the add-in down.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using RenreRio.Plugin.Excel;

namespace RenreRio.Example
{
    /// <summary>
    /// Does Excel's part and no more: loads a workbook from a CSV file, starts the add-in,
    /// prints its ribbon, loads the button image and presses the button.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // With no argument, the CSV is read from sample.csv beside the executable.
            var csvPath = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.csv");
            var workbook = new Workbook();
            var sheet = workbook.AddWorksheet(Path.GetFileNameWithoutExtension(csvPath));
            var lines = File.ReadAllLines(csvPath);
            for (var row = 0; row < lines.Length; row++)
            {
                // Each line is split on every comma, and line n, field m goes to cell (n+1, m+1),
                // because the cell indexer is 1-based.
                var values = lines[row].Split(',');
                for (var column = 0; column < values.Length; column++)
                    if (values[column].Length > 0) sheet.Cells[row + 1, column + 1].Value = values[column];
            }
            Console.WriteLine($"Workbook loaded from {csvPath}: sheet {sheet.Name}, {lines.Length} rows");

            var addIn = new ThisAddIn(new Application { ActiveWorkbook = workbook, ActiveSheet = sheet });
            addIn.Startup();
            // The ribbon object is obtained by invoking CreateRibbonExtensibilityObject through
            // reflection with no arguments.
            var ribbon = typeof(ThisAddIn).GetMethod("CreateRibbonExtensibilityObject").Invoke(addIn, null);
            Console.WriteLine(Call(ribbon, "GetCustomUI", "Microsoft.Excel.Workbook"));

            var button = new RibbonControl { Id = "ExportButton" };
            using (var image = (System.Drawing.Bitmap)Call(ribbon, "GetImage", button))
                Console.WriteLine($"Button image: {image.Width}x{image.Height}");

            Console.WriteLine("Pressing ExportButton...");
            try
            {
                Call(ribbon, "ExportToRenreRio", button);
            }
            catch (Exception e) when (Type.GetType("System.Windows.Window, PresentationFramework") == null)
            {
                Console.WriteLine("The sync window is a WPF window and WPF (PresentationFramework) is not available on this runtime: stopping here.");
                // MethodInfo.Invoke wraps the callback's exception in a TargetInvocationException,
                // so the inner message is printed when there is one.
                Console.WriteLine((e.InnerException ?? e).Message);
            }

            addIn.Shutdown();
            return 0;
        }

        private static object Call(object target, string method, object argument)
        {
            // Single throws if the type has no public method of that name, or more than one
            // overload of it.
            return target.GetType().GetMethods().Single(x => x.Name == method).Invoke(target, new[] { argument });
        }
    }
}
