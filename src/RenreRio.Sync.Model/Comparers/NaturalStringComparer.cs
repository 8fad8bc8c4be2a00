/*
 * Orders strings naturally by splitting each into digit and non-digit runs and comparing run by
 * run, numeric runs by value and the rest by invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace RenreRio.Sync.Model.Comparers
{
    public class NaturalStringComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            // Equal strings, including two nulls, give 0; otherwise a null sorts first.
            if (x == y)
                return 0;

            if (x == null)
                return -1;

            if (y == null)
                return 1;

            var partsX = new Regex(@"\d+|\D+").Matches(x);
            var partsY = new Regex(@"\d+|\D+").Matches(y);

            var minParts = Math.Min(partsX.Count, partsY.Count);

            for (int i = 0; i < minParts; i++)
            {
                string partX = partsX[i].Value;
                string partY = partsY[i].Value;

                // For "file2" vs "file10" the runs "file" tie, then 2 < 10 gives a negative
                // result; a digit run beyond int range fails TryParse and compares as text.
                if (int.TryParse(partX, out int numX) && int.TryParse(partY, out int numY))
                {
                    // Сравниваем как числа
                    int result = numX.CompareTo(numY);
                    if (result != 0)
                        return result;
                }
                else
                {
                    // Сравниваем как строки
                    int result = string.Compare(partX, partY, StringComparison.InvariantCulture);
                    if (result != 0)
                        return result;
                }
            }

            // When all shared runs tie, fewer runs sort first: "a1" (2 runs) precedes "a1b" (3).
            return partsX.Count.CompareTo(partsY.Count);
        }
    }
}
