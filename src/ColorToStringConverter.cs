/*
 * WPF binding converter that shows a Color as its name, or as an ARGB hex string when it has no
 * name, and maps text back through Color.FromName.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Data;

namespace LED_Board_Image_Generator
{
    public class ColorToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Color color)
            {
                if (!color.IsNamedColor)
                {
                    return $"#{color.ToArgb():X8}";
                }
                return color.Name;
            }
            // Null passes through as null, and other values that are not a Color show their
            // ToString text.
            if (value == null)
            {
                return null;
            }
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string colorName)
            {
                return Color.FromName(colorName);
            }
            return value;
        }
    }
}
