/*
 * Supplies Excel's ribbon with its markup, button image and button callback over COM. GetCustomUI
 * returns XML read from an embedded resource, and GetImage returns the picture for the export
 * button. Clicking that button calls ExportToRenreRio, which opens the export window and blocks
 * until it closes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using RenreRio.Plugin.Excel.Export;
using Microsoft.Office.Core;

namespace RenreRio.Plugin.Excel.Ribbon
{
    [ComVisible(true)]
    public class RenreRioRibbon : IRibbonExtensibility
    {
        private IRibbonUI _ribbon;

        /// <summary>
        /// The ribbonID argument is ignored, so every ribbon request gets the same markup.
        /// </summary>
        public string GetCustomUI(string ribbonID)
        {
            return GetResourceText("RenreRio.Plugin.Excel.Ribbon.RenreRioRibbon.xml");
        }

        public void Ribbon_Load(IRibbonUI ribbonUI)
        {
            _ribbon = ribbonUI;
        }

        public void ExportToRenreRio(IRibbonControl control)
        {
            new ExportPlugin().Run();
        }

        public Bitmap GetImage(IRibbonControl control)
        {
            switch (control.Id)
            {
                case "ExportButton":
                    // A new Bitmap is built from the resource image on each call, and any other
                    // control Id gets null.
                    return new Bitmap(Properties.Resources.LpSyncToRenreRio_Button_Image_32);

                default:
                    return null;
            }
        }

        private static string GetResourceText(string resourceName)
        {
            var assembly = Assembly.GetExecutingAssembly();
            var resourceNames = assembly.GetManifestResourceNames();
            // Names are compared ordinally, ignoring case. The first match is read to its end, and
            // null is returned when nothing matches.
            for (var i = 0; i < resourceNames.Length; ++i)
            {
                if (string.Compare(resourceName, resourceNames[i], StringComparison.OrdinalIgnoreCase) != 0)
                    continue;

                using (var resourceReader = new StreamReader(assembly.GetManifestResourceStream(resourceNames[i])))
                {
                    if (resourceReader != null) return resourceReader.ReadToEnd();
                }
            }
            return null;
        }
    }
}
