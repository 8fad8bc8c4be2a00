/*
 * Describes one BIM state with an id, a default flag, a name and a colour parsed from its hex
 * string.
 */
using RenreRio.Plugin.Sdk.Abstract.Bim.BimIntegration;
using System.Drawing;

namespace RenreRio.Sync.Model
{
    public class BimState : IBimState
    {
        public int Id { get; set; }
        public bool IsDefault { get; set; }
        public string Hex { get; set; }
        public Color? Color => GetRgbaColor();
        public string Name { get; set; }

        /// <summary>
        /// Parses the colour again on every Color read, dropping the last two hex digits. For
        /// example "#FF000080" becomes "#FF0000" before ColorTranslator.FromHtml parses it.
        /// </summary>
        private Color GetRgbaColor()
        {
            //remove the color opacity level
            string colorHex = Hex?.Substring(0, Hex.Length - 2);
            return ColorTranslator.FromHtml(colorHex);
        }
    }
}
