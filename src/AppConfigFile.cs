/*
 * Holds the settings that MainWindow writes to and reads back from a configuration file with
 * XmlSerializer: the sections, the colour zones, the size and font texts, and the export toggles.
 */
using System;
using System.Collections.Generic;

namespace LED_Board_Image_Generator
{
    [Serializable]
    public class AppConfig
    {
        public List<RowData> DataGridItems { get; set; }
        public List<CabinetColor> SlotColors { get; set; }  // CabinetColor ist jetzt serialisierbar
        public List<string> SlotColorsHex { get; set; }

        /// <summary>
        /// Zone ranges are stored as lists parallel to SlotColorsHex, and loading reads all three
        /// at the same index, so they must have equal length.
        /// </summary>
        public List<int> SlotColorsFromCabinet { get; set; }
        public List<int> SlotColorsToCabinet { get; set; }
        
        public string CabinetWidthInput { get; set; }
        public string CabinetHeightInput { get; set; }
        
        public List<CabinetColor> CabinetColors { get; set; }
        public bool ToggleRGBWB { get; set; }
        public bool ToggleTransparent { get; set; }
        public bool ToggleBlackBG { get; set; }
        public string TileWidthInput { get; set; }
        public string TileHeightInput { get; set; }
        public string FontSizeInput { get; set; }
        public bool ToggleLong { get; set; }
}
}
