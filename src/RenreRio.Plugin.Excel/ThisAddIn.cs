/*
 * Ties the add-in to the Excel application it is given. The constructor stores the application and
 * publishes this instance through Globals. Startup and Shutdown register and unregister an
 * assembly resolver for the add-in's lifetime. The ribbon is created on request.
 */
using System.Collections.Generic;
using RenreRio.Plugin.Excel.Ribbon;
using RenreRio.Sync.Resolver;
using ExcelInterop = Microsoft.Office.Interop.Excel;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("RenreRio.Tests")]

namespace RenreRio.Plugin.Excel
{
    /// <summary>
    /// The add-in that Excel starts: Excel hands in its application, calls Startup, then asks for the ribbon
    /// </summary>
    public partial class ThisAddIn
    {
        private readonly AssembliesResolver _assembliesResolver = new AssembliesResolver();

        public ExcelInterop.Application Application { get; }

        public ExcelInterop.Application ActiveApplication => Application;

        public ExcelInterop.Workbook ActiveWorkbook => Application.ActiveWorkbook;

        public ExcelInterop.Worksheet ActiveWorksheet => Application.ActiveSheet;

        public IEnumerable<ExcelInterop.Worksheet> Worksheets => Application.Worksheets;

        public ThisAddIn(ExcelInterop.Application application)
        {
            Application = application;
            // Assigned here so code without a reference to this instance can reach it once Excel
            // has constructed the add-in.
            Globals.ThisAddIn = this;
        }

        public void Startup()
        {
            // Must run before code that needs the resolver's assembly lookup. Shutdown undoes it
            // with UnRegister.
            _assembliesResolver.Register();
        }

        public void Shutdown()
        {
            _assembliesResolver.UnRegister();
        }

        public Microsoft.Office.Core.IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return new RenreRioRibbon();
        }
    }

    /// <summary>
    /// Holds the single current add-in instance. It is null until the ThisAddIn constructor has
    /// run.
    /// </summary>
    internal static class Globals
    {
        public static ThisAddIn ThisAddIn { get; set; }
    }
}
