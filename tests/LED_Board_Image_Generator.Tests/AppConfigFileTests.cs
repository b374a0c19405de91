/*
 * Checks that an AppConfig written with XmlSerializer and read back keeps its grid rows, hex
 * colour strings, cabinet ranges, text inputs and toggles, while its SlotColors list of
 * CabinetColor objects comes back empty. It then loads a bare AppConfig element and requires each
 * list the test reads to be an empty list rather than null, so code reading a settings file
 * without those elements can iterate them without null checks.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Xunit;

namespace LED_Board_Image_Generator.Tests
{
    public class AppConfigFileTests
    {
        /// <summary>
        /// Shared by the save step and Load, so both sides use the same XML mapping of AppConfig.
        /// </summary>
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(global::AppConfig));

        /// <summary>
        /// Parses XML text into an AppConfig, disposing the reader whether parsing ends normally or
        /// throws.
        /// </summary>
        private static global::AppConfig Load(string text)
        {
            using (var reader = new StringReader(text))
            {
                return (global::AppConfig)Serializer.Deserialize(reader);
            }
        }

        [Fact]
        public void LedbcFileKeepsEveryValueAndLoadsMissingListsEmpty()
        {
            var saved = new global::AppConfig
            {
                DataGridItems = new List<RowData>
                {
                    new RowData { Slot = 1, PixelWidth = 200, FromCabinet = 1, ToCabinet = 2 },
                    new RowData { Slot = 2, PixelWidth = 56, FromCabinet = 2, ToCabinet = 2 },
                },
                SlotColors = new List<CabinetColor> { new CabinetColor { Slot = 1 }, new CabinetColor { Slot = 2 } },
                SlotColorsHex = new List<string> { "#FFFF0000", "#980AC840" },
                SlotColorsFromCabinet = new List<int> { 1, 2 },
                SlotColorsToCabinet = new List<int> { 1, 2 },
                CabinetWidthInput = "128",
                CabinetHeightInput = "96",
                ToggleRGBWB = true,
                ToggleTransparent = false,
                ToggleBlackBG = true,
                TileWidthInput = "8",
                TileHeightInput = "4",
                FontSizeInput = "24",
                ToggleLong = true,
            };

            var text = new StringWriter();
            Serializer.Serialize(text, saved);
            var loaded = Load(text.ToString());

            // Rows are compared as tuples of their four fields because the loaded RowData objects
            // are new instances.
            Assert.Equal(saved.DataGridItems.Select(r => (r.Slot, r.PixelWidth, r.FromCabinet, r.ToCabinet)),
                         loaded.DataGridItems.Select(r => (r.Slot, r.PixelWidth, r.FromCabinet, r.ToCabinet)));
            // Colours survive only through SlotColorsHex and the from/to cabinet lists; the
            // CabinetColor objects themselves are not restored.
            Assert.Empty(loaded.SlotColors);
            Assert.Equal(saved.SlotColorsHex, loaded.SlotColorsHex);
            Assert.Equal(saved.SlotColorsFromCabinet, loaded.SlotColorsFromCabinet);
            Assert.Equal(saved.SlotColorsToCabinet, loaded.SlotColorsToCabinet);
            Assert.Equal((saved.CabinetWidthInput, saved.CabinetHeightInput, saved.TileWidthInput, saved.TileHeightInput, saved.FontSizeInput),
                         (loaded.CabinetWidthInput, loaded.CabinetHeightInput, loaded.TileWidthInput, loaded.TileHeightInput, loaded.FontSizeInput));
            // A mix of true and false shows that each toggle is read from its own element and not
            // left at a default.
            Assert.Equal((true, false, true, true),
                         (loaded.ToggleRGBWB, loaded.ToggleTransparent, loaded.ToggleBlackBG, loaded.ToggleLong));

            // A root with no children stands for a file that lacks every list element.
            var empty = Load("<AppConfig />");
            Assert.Empty(empty.DataGridItems);
            Assert.Empty(empty.SlotColorsHex);
            Assert.Empty(empty.SlotColorsFromCabinet);
            Assert.Empty(empty.SlotColorsToCabinet);
        }
    }
}
