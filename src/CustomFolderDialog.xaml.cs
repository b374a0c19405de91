/*
 * Shows a folder picker built on a TreeView that starts with the machine's drives and loads
 * subfolders only when a node is expanded. The constructor fills the drive roots first, then walks
 * the tree to the folder saved in settings, or to Documents, and selects it. Tree selection and
 * the text box both feed SelectedPath. OK accepts only an existing folder, stores it in settings
 * and closes with DialogResult true. Keys in the text box navigate, re-root the tree or reset it
 * to Documents.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LED_Board_Image_Generator
{
    public partial class CustomFolderDialog : Window
    {
        public string SelectedPath { get; set; }

        public CustomFolderDialog()
        {
            InitializeComponent();
            DataContext = this;
            // Must come before NavigateToPath, which can only walk nodes that are already in the
            // tree.
            LoadDirectories();

            // Gespeicherten Pfad aus den Settings laden
            string savedPath = Properties.Settings.Default.Folderpath;

            // Gespeicherten Pfad anzeigen, falls vorhanden
            if (!string.IsNullOrWhiteSpace(savedPath) && Directory.Exists(savedPath))
            {
                SelectedPath = savedPath;
                PathTextBox.Text = savedPath;
                NavigateToPath(savedPath);
            }
            else
            {
                string defaultpath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                SelectedPath = defaultpath;
                PathTextBox.Text = defaultpath;
                NavigateToPath(defaultpath);
            }
        }

        private void LoadDirectories()
        {
            var drives = DriveInfo.GetDrives();
            foreach (var drive in drives)
            {
                var item = new TreeViewItem { Header = drive.Name, Tag = drive.Name };
                // A single null child makes the node show an expand arrow; Folder_Expanded swaps
                // it for the real subfolders on first expansion.
                item.Items.Add(null); // Dummy zum Expandieren
                item.Expanded += Folder_Expanded;
                FolderTreeView.Items.Add(item);
            }
        }

        private void Folder_Expanded(object sender, RoutedEventArgs e)
        {
            TreeViewItem item = (TreeViewItem)sender;

            // Only a node that still holds just the null placeholder is filled, so collapsing and
            // re-expanding neither reloads nor duplicates its children.
            if (item.Items.Count == 1 && item.Items[0] == null)
            {
                item.Items.Clear();
                try
                {
                    foreach (var dir in Directory.GetDirectories(item.Tag.ToString()))
                    {
                        var subItem = new TreeViewItem { Header = Path.GetFileName(dir), Tag = dir };
                        subItem.Items.Add(null); // Dummy zum Expandieren
                        subItem.Expanded += Folder_Expanded;
                        item.Items.Add(subItem);
                    }
                }
                catch
                {
                    // Zugriff verweigert - ignorieren
                }
            }
        }

        private void FolderTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (FolderTreeView.SelectedItem is TreeViewItem selectedItem)
            {
                SelectedPath = selectedItem.Tag.ToString();
                PathTextBox.Text = SelectedPath;
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // The text box is validated and used, not SelectedPath, so a typed path wins over the
            // tree selection.
            if (!string.IsNullOrWhiteSpace(PathTextBox.Text) && Directory.Exists(PathTextBox.Text))
            {
                SelectedPath = PathTextBox.Text;
                DialogResult = true;

                // Den gewählten Pfad in den Settings speichern.
                Properties.Settings.Default.Folderpath = SelectedPath;
                Properties.Settings.Default.Save();

                Close();
            }
            else
            {
                MessageBox.Show("Pfad ist ungültig.", "Fehler", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void PathTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Umschalt+Enter
            if (e.Key == Key.Enter && Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
            {
                // Shift+Enter replaces the whole tree with one root at the typed folder; plain
                // Enter below only walks the existing tree.
                string pastedPath = PathTextBox.Text;

                if (Directory.Exists(pastedPath))
                {
                    SelectedPath = pastedPath;
                    LoadDirectories(pastedPath);
                }
                else
                {
                    MessageBox.Show("Pfad existiert nicht.", "Fehler", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            // Enter-Taste
            else if (e.Key == Key.Enter)
            {
                // Sofortiges Navigieren, wenn ein gültiger Pfad eingegeben wird
                string typedPath = PathTextBox.Text;

                if (Directory.Exists(typedPath))
                {
                    SelectedPath = typedPath;
                    NavigateToPath(typedPath);
                }
                else
                {
                    MessageBox.Show("Pfad existiert nicht.", "Fehler", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            // Escape-Taste
            else if (e.Key == Key.Escape)
            {
                // Pfad auf Windows-Dokumente zurücksetzen
                string defaultPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                SelectedPath = defaultPath;
                PathTextBox.Text = defaultPath;
                NavigateToPath(defaultPath);
            }
        }

        /// <summary>
        /// Clears the drive roots, so later Enter navigation can only reach folders under this new
        /// root.
        /// </summary>
        private void LoadDirectories(string path)
        {
            FolderTreeView.Items.Clear();
            var rootItem = new TreeViewItem { Header = path, Tag = path };
            rootItem.Items.Add(null); // Platzhalter zum Erweitern
            rootItem.Expanded += Folder_Expanded;
            FolderTreeView.Items.Add(rootItem);
            // Setting IsExpanded raises Expanded, so Folder_Expanded loads the root's subfolders
            // right away through the placeholder.
            rootItem.IsExpanded = true;
        }

        private void NavigateToPath(string path)
        {
            // Stops at the first root whose walk reaches the target; a root that isn't a prefix of
            // the target returns false at once.
            foreach (TreeViewItem item in FolderTreeView.Items)
            {
                if (TryExpandToPath(item, path))
                    break;
            }
        }

        /// <summary>
        /// Recursively expands from parent toward targetPath, rebuilding each level's children and
        /// returning true once the exact folder is selected. Example: for C:\Data\Img, root C:\
        /// matches as a prefix, its child C:\Data is also a prefix so the walk recurses, and there
        /// C:\Data\Img equals the target and is selected.
        /// </summary>
        private bool TryExpandToPath(TreeViewItem parent, string targetPath)
        {
            string parentPath = parent.Tag.ToString();

            if (!targetPath.StartsWith(parentPath, StringComparison.OrdinalIgnoreCase))
                return false;

            // This can fire Folder_Expanded, which may fill the children just before they are
            // cleared and rebuilt below.
            parent.IsExpanded = true; // Manuell expandieren
            var found = false;

            try
            {
                var subDirs = Directory.GetDirectories(parentPath);
                parent.Items.Clear();

                foreach (var dir in subDirs)
                {
                    var subItem = new TreeViewItem { Header = Path.GetFileName(dir), Tag = dir };
                    subItem.Items.Add(null);
                    subItem.Expanded += Folder_Expanded;
                    parent.Items.Add(subItem);

                    // The first exact match is selected and scrolled into view; the folders after
                    // it are still added.
                    if (!found && targetPath.Equals(dir, StringComparison.OrdinalIgnoreCase))
                    {
                        subItem.IsSelected = true;
                        subItem.BringIntoView();
                        found = true;
                    }

                    // Recursion is tried only until something is found; a branch that fails leaves
                    // found false, so a later sibling can still match.
                    if (!found && targetPath.StartsWith(dir, StringComparison.OrdinalIgnoreCase))
                    {
                        found = TryExpandToPath(subItem, targetPath);
                    }
                }
            }
            catch
            {
                // Zugriff verweigert – ignorieren
            }

            // Also false when a folder can't be read, leaving the walk short of the target.
            return found;
        }
    }
}
