/*
 * Holds one section of the strip. The user sets the pixel width, and
 * MainWindow.UpdateCabinetRanges fills in the cabinet range. Each setter raises PropertyChanged
 * only when the value really changes, so the bound grid refreshes without redundant notifications.
 */
using System.ComponentModel;
using System.Drawing;

namespace LED_Board_Image_Generator;

public partial class RowData : INotifyPropertyChanged
{
    private int _pixelWidth;

    private int _fromCabinet;
    private int _toCabinet;

    public int PixelWidth
    {
        get => _pixelWidth;
        set
        {
            if (_pixelWidth != value)
            {
                _pixelWidth = value;
                OnPropertyChanged(nameof(PixelWidth));
            }
        }
    }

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

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged(string propertyName)
    {
        // The null-conditional call skips raising the event when nothing is subscribed.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
