using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace LED_Board_Image_Generator
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
