/*
 * Modal popup whose OK button closes it with DialogResult true, while Cancel or Escape just close
 * it, so ShowDialog returns false.
 */
using System.Windows;
using System.Windows.Input;

namespace LED_Board_Image_Generator
{
    public partial class CustomPopup : Window
    {
        public string EnteredName { get; private set; }

        public CustomPopup()
        {
            InitializeComponent();
            Focus();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // This requires the window to have been opened with ShowDialog.
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }
    }
}
