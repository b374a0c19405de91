/*
 * Exercises ColorToNameConverter both ways: known colours map to and from their names, other
 * colours to and from #AARRGGBB text, and an unknown name throws.
 */
using System;
using System.Drawing;
using Xunit;

namespace LED_Board_Image_Generator.Tests
{
    public class ColorToNameConverterTests
    {
        private readonly ColorToNameConverter _converter = new ColorToNameConverter();

        [Fact]
        public void NamesKnownColoursAndWritesOthersAsArgbHex()
        {
            Assert.Equal("Red", _converter.ConvertTo(null, null, Color.Red, typeof(string)));
            Assert.Equal(Color.Red, _converter.ConvertFrom(null, null, "Red"));

            var unnamed = Color.FromArgb(152, 10, 200, 64);
            var text = (string)_converter.ConvertTo(null, null, unnamed, typeof(string));
            // Alpha 152, red 10, green 200 and blue 64 give the hex pairs 98, 0A, C8 and 40.
            Assert.Equal("#980AC840", text);
            // Only the ARGB value is compared, since Color equality also weighs naming.
            Assert.Equal(unnamed.ToArgb(), ((Color)_converter.ConvertFrom(null, null, text)).ToArgb());

            Assert.ThrowsAny<Exception>(() => _converter.ConvertFrom(null, null, "NoSuchColour"));
        }
    }
}
