/*
 * Reads the embedded PNG resource for the sync button and returns it as a new Bitmap each time the
 * property is read.
 */
namespace RenreRio.Plugin.Excel.Properties {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        internal static global::System.Drawing.Bitmap LpSyncToRenreRio_Button_Image_32 {
            get {
                var stream = typeof(Resources).Assembly.GetManifestResourceStream("RenreRio.Plugin.Excel.Resources.LpSyncToRenreRio_Button_Image_32.png");
                return new global::System.Drawing.Bitmap(stream);
            }
        }
    }
}
