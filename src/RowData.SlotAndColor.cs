/*
 * Adds a slot number and a color to RowData; each setter raises a property-changed notification
 * only when the new value differs from the stored one.
 */
using System.ComponentModel;
using System.Drawing;

namespace LED_Board_Image_Generator
{
    public partial class RowData : INotifyPropertyChanged
    {
        private int _slot;
        /// <summary>
        /// Starts as yellow: full red, full green, no blue.
        /// </summary>
        private Color _colorZahl = Color.FromArgb(255, 255, 0);

        public int Slot { get => _slot; set { if (_slot != value) { _slot = value; OnPropertyChanged(nameof(Slot)); } } }

        public Color ColorZahl { get => _colorZahl; set { if (_colorZahl != value) { _colorZahl = value; OnPropertyChanged(nameof(ColorZahl)); } } }
    }
}
