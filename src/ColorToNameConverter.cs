/*
 * Converts between Color and text for TypeConverter callers. Strings become colors by known name
 * first, then by HTML notation. Colors become their name when they are known, or an eight-digit
 * ARGB hex string otherwise. Anything else goes to the base converter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace LED_Board_Image_Generator
{
    public class ColorToNameConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string colorString)
            {
                Color color = Color.FromName(colorString);
                // A string like "#FF0000" is not a known name, so FromName gives a color that is
                // not known and the HTML parse below handles it.
                if (color.IsKnownColor)
                    return color;

                Color colorFromHtml = ColorTranslator.FromHtml(colorString);
                return colorFromHtml;
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is Color color)
            {
                if (!color.IsKnownColor)
                {
                    // Alpha comes first, so opaque red gives "#FFFF0000".
                    return $"#{color.ToArgb():X8}";
                }
                return color.Name;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
