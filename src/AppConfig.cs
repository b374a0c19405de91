/*
 * Holds the application's saved settings in a shape XmlSerializer can write and read: text inputs
 * stay strings, switches are bools and grid rows are a RowData list. Slot colors are kept out of
 * the XML as objects and are written instead as three plain lists of hex strings and cabinet
 * numbers under the element names given below.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using LED_Board_Image_Generator;

public class AppConfig
{
    public string CabinetWidthInput { get; set; }
    public string CabinetHeightInput { get; set; }
    public bool ToggleRGBWB { get; set; }
    public bool ToggleTransparent { get; set; }
    public bool ToggleBlackBG { get; set; }
    public bool ToggleLong { get; set; }
    public string TileWidthInput { get; set; }
    public string TileHeightInput { get; set; }
    public string FontSizeInput { get; set; }
    /// <summary>
    /// The initializers mean a file without this element loads as an empty list, not null.
    /// </summary>
    public List<RowData> DataGridItems { get; set; } = new List<RowData>();

    [XmlIgnore]
    public List<CabinetColor> SlotColors { get; set; } = new List<CabinetColor>();

    [XmlArray("SlotColorsHex")]
    [XmlArrayItem("ColorHex")]
    public List<string> SlotColorsHex { get; set; } = new List<string>();

    [XmlArray("SlotColorsFromCabinet")]
    [XmlArrayItem("FromCabinet")]
    public List<int> SlotColorsFromCabinet { get; set; } = new List<int>();

    [XmlArray("SlotColorsToCabinet")]
    [XmlArrayItem("ToCabinet")]
    public List<int> SlotColorsToCabinet { get; set; } = new List<int>();
}
