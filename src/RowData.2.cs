using System.ComponentModel;
using System.Drawing;

namespace LED_Board_Image_Generator
{
    /// <summary>
    /// Each setter raises PropertyChanged only when the value really changes, so bound cells
    /// refresh without redundant notifications.
    /// </summary>
    public class RowData : INotifyPropertyChanged
    {
        private int _slot;
        private int _pixelWidth;
        /// <summary>
        /// Every new row starts with an opaque yellow ColorZahl, because FromArgb(r, g, b) sets
        /// alpha to 255.
        /// </summary>
        private Color _colorZahl = Color.FromArgb(255, 255, 0);
        private int _fromCabinet;
        private int _toCabinet;

        public int Slot { get => _slot; set { if (_slot != value) { _slot = value; OnPropertyChanged(nameof(Slot)); } } }

        public int PixelWidth { get => _pixelWidth; set { if (_pixelWidth != value) { _pixelWidth = value; OnPropertyChanged(nameof(PixelWidth)); } } }

        public Color ColorZahl { get => _colorZahl; set { if (_colorZahl != value) { _colorZahl = value; OnPropertyChanged(nameof(ColorZahl)); } } }

        public int FromCabinet { get => _fromCabinet; set { if (_fromCabinet != value) { _fromCabinet = value; OnPropertyChanged(nameof(FromCabinet)); } } }

        public int ToCabinet { get => _toCabinet; set { if (_toCabinet != value) { _toCabinet = value; OnPropertyChanged(nameof(ToCabinet)); } } }

        public event PropertyChangedEventHandler? PropertyChanged;
        protected void OnPropertyChanged(string? name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
