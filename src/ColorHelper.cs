/*
 * Picks a random color from the KnownColor values that pass the IsNamedColor filter, rebuilding
 * that array on every call.
 */
using System;
using System.Drawing;
using System.Linq;

namespace LED_Board_Image_Generator
{
    public static class ColorHelper
    {
        private static readonly Random random = new Random();

        public static Color GetRandomColor()
        {
            // Alle benannten Farben ermitteln
            var namedColors = ((KnownColor[])Enum.GetValues(typeof(KnownColor)))
                .Where(kc => Color.FromKnownColor(kc).IsNamedColor)
                .Select(kc => Color.FromKnownColor(kc))
                .ToArray();

            // Next(n) returns 0 to n-1, so the index is always in range.
            int index = random.Next(namedColors.Length);

            return namedColors[index];
        }
    }
}
