/*
 * Supplies the plugin SDK with the application identity, deriving the display name from the
 * injected brand.
 */
using System.Diagnostics.CodeAnalysis;
using RenreRio.Plugin.Sdk.Abstract;

namespace RenreRio.Plugin.Excel.Adapters
{
    [ExcludeFromCodeCoverage]
    public class ExcelPluginApplication : IApplication
    {
        public IBrand Brand { get; }

        public string ApplicationName => GetApplicationName();

        public ExcelPluginApplication(IBrand brand)
        {
            Brand = brand;
        }

        /// <summary>
        /// Built on every read, so a brand named "X" gives "X Plugin".
        /// </summary>
        private string GetApplicationName()
        {
            return $"{Brand.Name} Plugin";
        }
    }
}
