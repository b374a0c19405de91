using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Image = System.Drawing.Image;
using LED_Board_Image_Generator.Properties;

namespace LED_Board_Image_Generator
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        // Constructor
        public MainWindow()
        {
            InitializeComponent();

            // Set some common label/button configurations
            label_version.Content = VERSION;
            label_warning.Foreground = WARNING_COLOR;
            label_warning.FontWeight = FontWeights.Bold;

        }

        //
        // Main Window Events
        //

        // Edit Numbers

        private void Button_AddRow_Click(object sender, RoutedEventArgs e)
        {
            // New rows start at slot 1, 512 pixels wide, covering cabinet 0 to 0; the user edits
            // them afterwards.
            _gridData.Add(new RowData
            {
                Slot = 1,
                PixelWidth = 512,
                FromCabinet = 0,
                ToCabinet = 0
            });
        }

        private void Button_DeleteLastRow_Click(object sender, RoutedEventArgs e)
        {
            if (_gridData == null) return;
            // At least one row always remains, so the last row can never be deleted.
            if (_gridData.Count <= 1) return;
            _gridData.RemoveAt(_gridData.Count - 1);
        }

        // Buttons

        private void Button_ClearConsole_Click(object sender, RoutedEventArgs e)
        {
            ClearConsole();
        }

        private void Button_CreatePng_Click(object sender, RoutedEventArgs e)
        {
            WriteToConsole("Reading input...");

            // The out argument replaces the shared filename list on every click. If reading fails,
            // nothing is generated and the delete step below is skipped too.
            if (!TryBuildConfigTable(out List<CabinetConfig> configData, out list_outputFilenames))
            {
                return;
            }

            WriteToConsole($"Success.");

            WriteToConsole("Generating images...");

            GenerateImages(configData, list_outputFilenames);

            WriteToConsole("Images Generated");

            // Scroll to bottom
            text_output.ScrollToEnd();

            // Deletion runs only after generation has finished, and only when _isDelete is set.
            if(_isDelete == true)
            {
                // One failed delete ends the loop, so later files in the list stay in place and
                // only a console message reports it.
                try
                {
                    string folderpath = Settings.Default.Folderpath;
                    foreach (var file in _deleteFiles)
                    {
                        string FilePath = Path.Combine(folderpath, file);
                        // The ".txt" suffix is appended to the full name. For example, Folderpath
                        // "c:\\" and file "wall1" give "c:\\wall1.txt".
                        string TextFilePath = FilePath + ".txt";

                        if (File.Exists(TextFilePath))
                        {
                            File.Delete(TextFilePath);
                        }
                        if (File.Exists(file + ".color.png"))
                        {
                            File.Delete(file + ".color.png");
                        }
                        if (File.Exists(file + ".format.png"))
                        {
                            File.Delete(file + ".format.png");
                        }
                    }
                }
                catch
                {
                    WriteToConsole("Delete Error...");
                }
                
            }
        }

        //
        // Private Variables
        //
        private readonly Color _colorFormatBackground = Color.FromArgb(0, 0, 0);
        private readonly Color _colorFormatupColor = Color.FromArgb(255, 0, 0);
        private readonly Color _colorFormatdownColor = Color.FromArgb(255, 100, 0);

        private readonly Color _colorColorBackground = Color.FromArgb(0, 0, 0);
        private readonly Color _colorColorupColor = Color.FromArgb(255, 0, 0);
        private readonly Color _colorColordownColor = Color.FromArgb(255, 255, 0);

        /// <summary>
        /// This list is static, so all window instances share it.
        /// </summary>
        private static List<string>? list_outputFilenames;
        private bool _isDelete;
        private List<string> _deleteFiles = new List<string>();
    }
}
