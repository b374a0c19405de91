using System.Drawing;

namespace LED_Board_Image_Generator;

/// <summary>
/// One colour zone: a cabinet range and the colour used to fill cabinet numbers within it.
/// </summary>
public class CabinetColor
{
    public int   Slot        { get; set; }
    public Color ColorZahl   { get; set; }
    public int FromCabinet { get; set; }
    public int ToCabinet   { get; set; }
    
}
