/*
 * Stores a slot number, two cabinet numbers and a color, and raises PropertyChanged with the
 * property's name whenever a setter receives a value different from the stored one, so bound views
 * update only on real changes.
 */
namespace LED_Board_Image_Generator
{
    using System.Drawing;
    using System.Windows;
    using System.ComponentModel;

    public class CabinetColor : INotifyPropertyChanged
    {
        private int _slot;

        public int Slot
        {
            get => _slot;
            set
            {
                // Comparing before assigning keeps a repeated set of the same value from raising
                // an event.
                if (_slot != value)
                {
                    _slot = value;
                    OnPropertyChanged(nameof(Slot));
                }
            }
        }

        private int _fromCabinet;
        public int FromCabinet
        {
            get => _fromCabinet;
            set
            {
                if (_fromCabinet != value)
                {
                    _fromCabinet = value;
                    OnPropertyChanged(nameof(FromCabinet));
                }
            }
        }

        private int _toCabinet;

        /// <summary>
        /// ToCabinet is not checked against FromCabinet, so both values are stored exactly as
        /// given.
        /// </summary>
        public int ToCabinet
        {
            get => _toCabinet;
            set
            {
                if (_toCabinet != value)
                {
                    _toCabinet = value;
                    OnPropertyChanged(nameof(ToCabinet));
                }
            }
        }

        /// <summary>
        /// The default is opaque yellow: alpha 255, red 255, green 255, blue 0.
        /// </summary>
        private Color _colorZahl = Color.FromArgb(255, 255, 255, 0);
        [TypeConverter(typeof(ColorToNameConverter))]
        public Color ColorZahl
        {
            get => _colorZahl;
            set
            {
                if (_colorZahl != value)
                {
                    _colorZahl = value;
                    OnPropertyChanged(nameof(ColorZahl));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // With no subscribers the event is null and nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
