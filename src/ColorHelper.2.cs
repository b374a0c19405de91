using System;
using System.Drawing;

namespace LED_Board_Image_Generator
{
    public static class ColorHelper
    {
        private static readonly Random _random = new Random();

        /// <summary>
        /// Alpha is fixed at 152 and each channel is at least 50, so colours are never near black.
        /// </summary>
        public static Color GetRandomColor()
        {
            // Zufälligen Farbwert mit Transparenz
            byte a = 152;
            byte r = (byte)_random.Next(50, 256);
            byte g = (byte)_random.Next(50, 256);
            byte b = (byte)_random.Next(50, 256);

            return Color.FromArgb(a, r, g, b);

            
        }
        
    }
}
