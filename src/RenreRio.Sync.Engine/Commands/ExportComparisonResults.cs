/*
 * The chosen file is overwritten as a whole. Closing the dialog without OK leaves the disk
 * untouched.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using RenreRio.Plugin.Sdk.Abstract.Comparison;
using RenreRio.Plugin.Sdk.Abstract.Export;
using Newtonsoft.Json;

namespace RenreRio.Sync.Engine.Commands
{
    /// <summary>
    /// Сохраняет результаты сравнения в JSON-файл, выбранный пользователем
    /// </summary>
    public class ExportComparisonResults : IExportComparisonResults
    {
        public void SaveFile(List<IComparisonResult> data)
        {
            using (var dialog = new SaveFileDialog { Filter = "JSON|*.json", FileName = "ComparisonResults.json" })
            {
                if (dialog.ShowDialog() != DialogResult.OK) return;

                // With ReferenceLoopHandling.Ignore, Json.NET skips a property that points back to
                // an object already being serialized instead of throwing.
                File.WriteAllText(dialog.FileName, JsonConvert.SerializeObject(data, Formatting.Indented,
                    new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }));
            }
        }
    }
}
