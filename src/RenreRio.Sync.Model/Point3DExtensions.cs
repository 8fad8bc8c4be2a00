/*
 * Writes a Point3D as a JSON array of X, Y and Z, each rounded to four decimals and printed with
 * the invariant culture, so 1.23456 becomes 1.2346.
 */
using System;
using System.Globalization;
using System.Windows.Media.Media3D;

namespace RenreRio.Sync.Model
{
    public static class Point3DExtensions
    {
        private const int Digits = 4;
        
        public static string ToJsonString(this Point3D point)
        {
            return $"[{CoordinateToString(point.X)},{CoordinateToString(point.Y)},{CoordinateToString(point.Z)}]";
        }

        private static string CoordinateToString(double coordinate)
        {
            return Math.Round(coordinate, Digits).ToString(CultureInfo.InvariantCulture);
        }
    }
}
