/*
 * Dialog that shows a message with up to four buttons, its overloads choosing which labels are set
 * and which buttons show. Result records the pressed button as "first" to "fourth"; it stays null
 * when the window closes by a key or the title bar.
 */
using System.Windows;
using System.Windows.Input;

namespace LED_Board_Image_Generator
{
    public partial class CustomMessageBox : Window
    {
        public string Result { get; set; }
        public CustomMessageBox()
        {
            InitializeComponent();
            Focus();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // In a window opened with ShowDialog, setting DialogResult also closes it, so no Close
            // call is needed here.
            DialogResult = true;
            Result = "first";
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Result = "second";
            Close();
        }

        private void ThirdButton_Click(object sender, RoutedEventArgs e)
        {
            // The third and fourth buttons leave DialogResult unset, so ShowDialog returns false;
            // callers must read Result to tell them apart.
            Result = "third";
            Close();
        }

        private void FourthButton_Click(object sender, RoutedEventArgs e)
        {
            Result = "fourth";
            Close();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }

            if (e.Key == Key.Enter)
            {
                // Enter closes with true but leaves Result unset.
                DialogResult = true;
                Close();
            }
        }

        public CustomMessageBox(string message, string label_ok, string label_cancel)
        {
            InitializeComponent();
            Focus();

            Message.Text = message;
            OK.Content = label_ok;
            Cancel.Content = label_cancel;
        }

        public CustomMessageBox(string message, string label_ok, string label_cancel, string label_third, string label_fourth)
        {
            InitializeComponent();
            Focus();

            Message.Text = message;
            OK.Content = label_ok;
            Third.Content = label_third;
            Fourth.Content = label_fourth;
            Cancel.Content = label_cancel;

            // Only this overload shows SecondButtonLayer.
            SecondButtonLayer.Visibility = Visibility.Visible;
        }

        public CustomMessageBox(string message)
        {
            InitializeComponent();
            Focus();

            Message.Text = message;
        }

        public CustomMessageBox(string message, string label_ok)
        {
            InitializeComponent();
            Focus();

            Message.Text = message;
            OK.Content = label_ok;

            // The single-label overload hides Cancel together with its border, leaving OK alone.
            Cancel.Visibility = Visibility.Collapsed;
            CancelBorder.Visibility = Visibility.Collapsed;
        }
    }
}
