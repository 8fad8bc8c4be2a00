using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace RenreRio.Plugin.Sdk.Compare.Wpf.Views
{
    /// <summary>Converts an integer value to a Thickness indent value.</summary>
    public class LevelToIndentConverter : IValueConverter
    {
        /// <summary>Only applies to the left.</summary>
        private const double IndentSize = 19.0;

        public object Convert(object obj, Type type, object parameter, CultureInfo culture)
        {
            // Level 2 gives a left margin of 38. A null or non-int value throws when unboxed.
            return new Thickness((int)obj * IndentSize, 0, 0, 0);
        }

        public object ConvertBack(object o, Type type, object parameter, CultureInfo culture)
        {
            // The indent is one-way and never maps back to a level.
            throw new NotSupportedException();
        }
    }
}
