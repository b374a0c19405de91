/*
 * Turns a row of LED cabinets into PNG test images. The sections list holds a pixel width for each
 * section, and UpdateCabinetRanges converts those widths into cabinet ranges. The colour zones
 * split the highest cabinet number into ranges, and each range chooses the colour of the cabinet
 * numbers drawn in it. GenerateAlphaButton_Click checks the inputs, asks for a folder and runs
 * GenerateImages once per variant. Each run draws a strip of cabinets, can save it, cuts one image
 * per section and writes the file names into ImportGrid, which can be copied to the clipboard as
 * tab-separated text. The overwrite choices in _overwrite and _allnew last for one generate click,
 * and XmlSerializer saves and loads the whole setup.
 */
namespace LED_Board_Image_Generator;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Xml.Serialization;

using Microsoft.Win32;


using Pen = System.Drawing.Pen;
using Point = System.Drawing.Point;
using SystemColors = System.Drawing.SystemColors;
using SystemFonts = System.Drawing.SystemFonts;
using FontStyle = System.Drawing.FontStyle;


/// <summary>
/// Interaction logic for MainWindow.xaml
/// </summary>
public partial class MainWindow : Window
{
    /// <summary>
    /// Sections in left-to-right order, bound to DataGrid. Their order sets both their slot numbers
    /// and where each section is cut from the strip.
    /// </summary>
    private ObservableCollection<RowData>     _dataGridItems;

    /// <summary>
    /// Colour zones bound to the SlotColor grid, each with an inclusive cabinet range. Where ranges
    /// overlap, GetBrushForCabinetNumber uses the first matching zone in list order.
    /// </summary>
    private ObservableCollection<CabinetColor> _slotColor;
    /// <summary>
    /// Number given to the next new section. UpdateSlotNumbers resets it to count + 1.
    /// </summary>
    private int                                _nextSlot  = 1;
    /// <summary>
    /// Number given to the next new zone. It is only reset when UpdateSlotNumbersColor gets past
    /// its early return.
    /// </summary>
    private int                                _nextColorSlot = 1;
    /// <summary>
    /// Set by "Overwrite All" in GetUniqueFilePath. Existing files are then overwritten without
    /// asking until GenerateAlphaButton_Click clears it.
    /// </summary>
    private bool                               _overwrite;
    /// <summary>
    /// Set by "All New" in GetUniqueFilePath. Existing files then get versioned names without
    /// asking until GenerateAlphaButton_Click clears it.
    /// </summary>
    private bool                               _allnew;
    /// <summary>
    /// Zone picked in the SlotColor grid. The selection handler writes it, and the cell-change
    /// handler reads it.
    /// </summary>
    private CabinetColor                       _selectedColor;
    
    
    public MainWindow()
    {
        InitializeComponent();
        _dataGridItems     = new ObservableCollection<RowData>();
        _slotColor         = new ObservableCollection<CabinetColor>();

        // Binding to the ObservableCollections lets adds, removes and clears appear in the grids
        // without manual refresh.
        DataGrid.ItemsSource = _dataGridItems;
        SlotColor.ItemsSource = _slotColor;
        
        UpdateCabinetRanges(); // Initialwerte setzen
    }

    /// <summary>
    /// Returns the highest ToCabinet of all sections, which is the last cabinet in use, or 0 when
    /// there are no sections. Zone ranges are clamped to this value.
    /// </summary>
    private int GetMaxCabinetCount()
    {
        if (_dataGridItems.Count <= 0)
        {
            return 0;
        }

        return _dataGridItems.Max(item => item.ToCabinet);
    }

    /// <summary>
    /// Moves a zone's start to newStartCabinet, clamped to 1..max, then makes the previous zone end
    /// just before it and the next zone start just after its end.
    /// </summary>
    private void StartCabinetChanged(int selectedSlotIndex, int newStartCabinet)
    {
        if (selectedSlotIndex < 0 || selectedSlotIndex >= _slotColor.Count)
        {
            return;
        }

        var maxCabinetCount = GetMaxCabinetCount();
        var selectedSlot    = _slotColor[selectedSlotIndex];

        // StartCabinetNummer anpassen
        selectedSlot.FromCabinet = Math.Max(1, Math.Min(newStartCabinet, maxCabinetCount));

        // EndCabinetNummer automatisch anpassen, um die Range konsistent zu halten
        var range = selectedSlot.ToCabinet - selectedSlot.FromCabinet + 1;
        // The range is measured after FromCabinet has changed, so ToCabinet keeps its old value
        // and is only capped to the maximum. Example: zone 5..8 with start set to 3 gives range 6
        // and the zone becomes 3..8.
        selectedSlot.ToCabinet = Math.Min(selectedSlot.FromCabinet + range - 1, maxCabinetCount);

        // Aktualisierung der Nachbarn
        if (selectedSlotIndex > 0) // Vorheriger Slot
        {
            var previousSlot = _slotColor[selectedSlotIndex - 1];

            previousSlot.ToCabinet = selectedSlot.FromCabinet - 1;

            // ToCabinet - (ToCabinet - FromCabinet) equals FromCabinet, so the previous zone keeps
            // its start (at least 1) and only its end moves.
            previousSlot.FromCabinet = Math.Max(1, previousSlot.ToCabinet - (previousSlot.ToCabinet - previousSlot.FromCabinet));
        }

        if (selectedSlotIndex < _slotColor.Count - 1) // Nächster Slot
        {
            var nextSlot = _slotColor[selectedSlotIndex + 1];

            nextSlot.FromCabinet = selectedSlot.ToCabinet + 1;

            // In the same way, the next zone keeps its end (capped to the maximum) and only its
            // start moves.
            nextSlot.ToCabinet = Math.Min(nextSlot.FromCabinet + (nextSlot.ToCabinet  - nextSlot.FromCabinet),
                                          maxCabinetCount);
        }
    }
    
    private void SlotColorDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Aktuelle Zeile auswählen
        _selectedColor = SlotColor.SelectedItem as CabinetColor;
    }

    // Event-Handler für Wertänderung
    private void SlotColorDataGrid_CurrentCellChanged(object sender, EventArgs e)
    {
        if (_selectedColor != null)
        {
            var fromCabinetValue = _selectedColor.FromCabinet;

            // Passes the start value already stored in the zone, so a typed start is clamped and
            // the neighbouring zones are realigned once the current cell changes.
            StartCabinetChanged(fromCabinetValue);
        }
    }
    
    /// <summary>
    /// Applies a new start to the selected zone and realigns its neighbours. Example with max 20
    /// and zones 1..7, 8..14, 15..20: setting zone 2 to start 10 gives 1..9, 10..14, 15..20.
    /// </summary>
    private void StartCabinetChanged(int newStartCabinet)
    {
        if (_selectedColor == null)
        {
            return;
        }
        var maxCabinetCount = GetMaxCabinetCount();
        var selectedIndex   = _slotColor.IndexOf(_selectedColor);

        // Start Cabinet Wert begrenzen
        newStartCabinet = Math.Max(1, Math.Min(newStartCabinet, maxCabinetCount));

        // EndCabinetNummer muss größer als StartCabinetNummer bleiben
        if (newStartCabinet <= _selectedColor.ToCabinet)
        {
            _selectedColor.FromCabinet = newStartCabinet;
        }
        else
        {
            // A start past the zone's end shrinks the zone to the single cabinet ToCabinet.
            _selectedColor.FromCabinet = _selectedColor.ToCabinet;
        }

        // Anpassung der vorherigen und nächsten Slots
        if (selectedIndex > 0)
        {
            var previousSlot = _slotColor[selectedIndex - 1];
            previousSlot.ToCabinet = _selectedColor.FromCabinet - 1;
            previousSlot.FromCabinet = Math.Max(1, previousSlot.ToCabinet - (previousSlot.ToCabinet - previousSlot.FromCabinet));
        }

        if (selectedIndex < _slotColor.Count - 1)
        {
            var nextSlot = _slotColor[selectedIndex + 1];
            nextSlot.FromCabinet = _selectedColor.ToCabinet + 1;
            // The next zone starts right after the selected zone, and its end is only capped to
            // the maximum.
            nextSlot.ToCabinet = Math.Min(nextSlot.ToCabinet, maxCabinetCount);
        }

        // EndCabinetNummer-Limit checken
        if (_slotColor.Last().ToCabinet > maxCabinetCount)
        {
            _slotColor.Last().ToCabinet = maxCabinetCount;
        }
    }

    /// <summary>
    /// Spreads cabinets 1..max evenly over the zones in list order and then numbers the zones 1..n.
    /// Example: 10 cabinets over 3 zones gives 1..4, 5..7, 8..10.
    /// </summary>
    private void UpdateSlotNumbersColor(int startCabinet = 1)
    {
        var maxCabinetCount = GetMaxCabinetCount();       // xmax
        var totalSlots      = _slotColor.Count;
        // With no zones or no sections, both the ranges and the numbering stay as they are.
        if (totalSlots == 0 || maxCabinetCount == 0)
        {
            return;                 // Keine Slots oder Cabinets vorhanden
        }

        startCabinet = Math.Min(startCabinet, maxCabinetCount); // StartCabinet begrenzen

        // Gleichmässige Verteilung der Cabinets
        var cabinetsPerSlot = maxCabinetCount / totalSlots;         // n
        // The first zones take one cabinet more each until the remainder is used up, e.g. 5 cabinets
        // over 4 zones gives 2, 1, 1, 1.
        var extraCabinets = maxCabinetCount % totalSlots;
        var currentCabinetStart = startCabinet;

        foreach (var slot in _slotColor)
        {
            // Grenzen der Slotnummer berechnen
            slot.FromCabinet = currentCabinetStart;
            // The post-decrement compares the remainder before it counts down, so exactly the
            // first extraCabinets zones get one extra cabinet.
            slot.ToCabinet = Math.Min(currentCabinetStart + cabinetsPerSlot - 1 + (extraCabinets-- > 0 ? 1 : 0), maxCabinetCount);

            // Startvalue für den nächsten Slot anpassen
            currentCabinetStart = slot.ToCabinet + 1;

            // Falls keine weiteren Cabinets vorhanden sind, Loop beenden
            if (currentCabinetStart > maxCabinetCount)
            {
                // Only with more zones than cabinets: the zones after this point keep their old
                // ranges.
                break;
            }
        }

        // Sicherstellen, dass der letzte Slot bis zum maximal möglichen Cabinet reicht
        if (_slotColor.Count > 0 && _slotColor.Last().ToCabinet < maxCabinetCount)
        {
            // Covers the case where the loop stopped early and the last zone kept an older,
            // shorter range.
            _slotColor.Last().ToCabinet = maxCabinetCount;
        }
        
        // Korrigieren der Slot Werte nach Einfügen einer neuen Row
        var slotNumber = 1;
        // Renumbering in list order closes the gaps left by deletions, and _nextColorSlot becomes
        // count + 1.
        foreach (var item in _slotColor)
        {
            item.Slot = slotNumber++;
        }

        _nextColorSlot = slotNumber;
    }
 
    /// <summary>
    /// Export table with one column "Slot k" per section. Each generation pass adds one row holding
    /// the file name saved for each slot.
    /// </summary>
    private DataTable ImportGrid                                    = new DataTable();

    /// <summary>
    /// AddImageToSlot always writes into the last row, so this must run before a pass records its
    /// file names.
    /// </summary>
    private void AddNewRowToImportGrid()
    {
        DataRow newRow = ImportGrid.NewRow();

        // Neue Zeile zum Import Grid hinzufügen
        ImportGrid.Rows.Add(newRow);
    }

    /// <summary>
    /// Writes the name into the last row under "Slot n". It does nothing when the table has no rows
    /// or lacks that column.
    /// </summary>
    private void AddImageToSlot(string imageName,
                                int    slotNumber)
    {
        var lastRowIndex = ImportGrid.Rows.Count - 1;
        if (lastRowIndex >= 0)
        {
            if (ImportGrid.Columns.Contains($"Slot {slotNumber}"))
            {
                ImportGrid.Rows[lastRowIndex][$"Slot {slotNumber}"] = imageName;
            }
        }
    }

    /// <summary>
    /// Adds a section of width 0 at the end and gives the export table a matching column.
    /// </summary>
    private void AddRowButton_Click(object    sender,
                                    RoutedEventArgs e)
    {
        // Neue Zeile vorbereiten mit anstehender Slot Number
        var newRow = new RowData { Slot = _nextSlot++, PixelWidth = 0 };

        // Neue Zeile zur ObservableCollection hinzufügen
        _dataGridItems.Add(newRow);

        // Renumbering first makes newRow.Slot equal to its position, so the column name below
        // matches it.
        UpdateSlotNumbers();
        // Neue Spalte zum Bildexport für den Slot der neuen Zeile
        AddSlotColumn(newRow.Slot);
    }

    /// <summary>
    /// Adds the column only once, so calling it again for the same slot number has no effect.
    /// </summary>
    private void AddSlotColumn(int slotNumber)
    {
        var columnName = $"Slot {slotNumber}";
        if (!ImportGrid.Columns.Contains(columnName))
        {
            ImportGrid.Columns.Add(columnName);
        }
    }

    /// <summary>
    /// Removes the selected section, renumbers the remaining ones, and rebuilds the export columns
    /// so their names follow the new numbering.
    /// </summary>
    private void DeleteRowButton_Click(object    sender,
                                       RoutedEventArgs e)
    {
        // Aktuelle Zeile im DataGrid identifizieren
        if (DataGrid.SelectedItem is RowData selectedItem)
        {
            var currentSlot = selectedItem.Slot;
            _dataGridItems.Remove(selectedItem);

              // Korrespondierende Spalte im ImportGrid entfernen
            var columnName = $"Slot {currentSlot}";
            if (ImportGrid.Columns.Contains(columnName))
            {
                ImportGrid.Columns.Remove(columnName);
            }

            // Slots und Spaltennummern nach dem Löschen neu sortieren
            UpdateSlotNumbers();
            UpdateImportGridColumns();
        }
    }

    /// <summary>
    /// Rebuilds the columns as "Slot 1".."Slot n", one per section, and clears any values.
    /// </summary>
    private void UpdateImportGridColumns()
    {
        // Alte Spaltennamen merken
        var currentColumns = new List<string>();
        // Only the number of sections matters here: the names are always 1..n, whatever the old
        // column names were.
        var columnIndex    = 1;

        foreach (var item in _dataGridItems)
        {
            currentColumns.Add($"Slot {columnIndex++}");
        }

        // Spalten löschen und neu hinzufügen
        ImportGrid.Columns.Clear();
        foreach (var columnName in currentColumns)
        {
            ImportGrid.Columns.Add(columnName);
        }
    }
    
    /// <summary>
    /// Appends a zone with the default colour and then redistributes all zones, which replaces any
    /// ranges that were edited by hand.
    /// </summary>
    private void AddRowColorButton_Click(object    sender,
                                    RoutedEventArgs e)
    {
        // Neue Zeile hinzufügen mit neuer Slot-Nummer und Standardfarbe (z.B. Gelb)
        var hexColor = "#FFFFFF00"; // Standardfarbe in ARGB-Hex
        _slotColor.Add(new CabinetColor { Slot = _nextColorSlot++, ColorZahl = ParseARGB(hexColor) });

        UpdateSlotNumbersColor(1);
    }

    /// <summary>
    /// Removing a zone also redistributes the rest, so the remaining zones again cover 1..max
    /// evenly.
    /// </summary>
    private void DeleteRowColorButton_Click(object    sender,
                                       RoutedEventArgs e)
    {
        // Aktuelle Zeile im DataGrid identifizieren
        if (SlotColor.SelectedItem is CabinetColor selectedItem)
        {
            _slotColor.Remove(selectedItem);
            UpdateSlotNumbersColor(1);
        }
    }

    // Slots neu nummerieren nach Löschen oder Einfügen
    private void UpdateSlotNumbers()
    {
        var slotNumber = 1;
        foreach (var item in _dataGridItems)
        {
            item.Slot = slotNumber++;
        }

        // After renumbering, the next new section gets count + 1.
        _nextSlot = slotNumber;
    }

    /// <summary>
    /// Draws one variant of the whole strip and saves its images under folderPath/addon. It returns
    /// "ok", or "no_folder", "long_image_error" or "slot_image_error", which stop the caller's
    /// remaining passes. An empty addon draws numbered test tiles; otherwise each cabinet is filled
    /// with argb.
    /// </summary>
    private string GenerateImages(bool   bgBlack,
                                  int    tilex,
                                  int    tiley,
                                  string argb,
                                  string addon,
                                  string folderPath)
    {
        var totalWidth = 0;
        foreach (var row in _dataGridItems)
        {
            totalWidth += row.PixelWidth;
        }

        // The cabinet count is rounded up so the strip covers all pixels. Example: widths 300 +
        // 200 = 500 with cabinet width 128 gives 3.906, then 4 cabinets and a 512 px strip.
        double fullwidth = (double)totalWidth / int.Parse(CabinetWidthInput.Text);
        if (fullwidth % 1 != 0)
        {
            fullwidth = Math.Ceiling(fullwidth);
        }

        // Werte aus den UI-Elementen abrufen
        var cabinetWidth  = int.Parse(CabinetWidthInput.Text);
        var cabinetHeight = int.Parse(CabinetHeightInput.Text);

        // Das erzeugte long image speichern
        if (string.IsNullOrEmpty(folderPath))
        {
            // The early return happens only when the box is confirmed.
            var messageBox = new CustomMessageBox("No Folder selected. Operation canceled.", "OK");
            if (messageBox.ShowDialog() == true)
            {
                return "no_folder";
            }
        }

        // This is 0 or less only when the section widths sum to 0 or less.
        var maxWidth = cabinetWidth * (int)fullwidth;
        if (maxWidth <= 0)
        {
            var messageBox = new CustomMessageBox("Slot Pixel Alert Error" + "\n" +
                                                  "Please add a Pixel Width larger than 0 in ALL Slots" + "\n" +
                                                  "(Long_Image.png + Slot_Image(s).png will not be saved and skipped)", "OK");
            if (messageBox.ShowDialog() == true)
            {
                return "long_image_error";
            }
        }

        // Erstellen des Bitmaps
        using (var bitmap = new Bitmap(maxWidth, cabinetHeight, PixelFormat.Format32bppArgb))
        {
            using (var graphics = Graphics.FromImage(bitmap))
            {
                // Hintergrund auf Schwarz oder Transparent setzen
                graphics.Clear(bgBlack ? Color.Black : Color.Transparent);

                // Zeichnen aller Cabinets
                for (var i = 0; i < fullwidth; i++)
                {
                    var x = i * cabinetWidth;
                    // A non-empty addon marks a solid-colour pass. The pattern pass instead
                    // numbers cabinets from 1 with i + 1.
                    if (addon != "")
                    {
                        using (Bitmap cabinet = CreateCabinetImage(cabinetWidth, cabinetHeight, ParseARGB(argb)))
                        {
                            graphics.DrawImage(cabinet, new Rectangle(x, 0, cabinetWidth, cabinetHeight));
                        }
                    }
                    else
                    {
                        using (Bitmap cabinet = CreateCabinetImage(cabinetWidth, cabinetHeight, i + 1, bgBlack, tilex, tiley))
                        {
                            graphics.DrawImage(cabinet, new Rectangle(x, 0, cabinetWidth, cabinetHeight));
                        }
                    }
                }
                // Create addon name
                if (addon == "" & bgBlack)
                {
                    addon = "_black";
                }
                else if (addon == "" & !bgBlack)
                {
                    addon = "_alpha";
                }

                var addonFolderPath = Path.Combine(folderPath, addon);
                Directory.CreateDirectory(addonFolderPath);

                // LongImage-Pfad
                var longImageName = $"LongImage{addon}_{maxWidth}x{cabinetHeight}px.png";
                // The unique name is fixed here and may ask the user what to do before the
                // long-image toggle is checked.
                var (longImagePath, _) = GetUniqueFilePath(addonFolderPath, longImageName);

                // LongImage speichern
                if (ToggleLong.IsChecked == true)
                {
                    // From 65441 px on, the strip is only reported and not saved. The section
                    // images below are still cut from the bitmap in memory.
                    if (maxWidth >= 65441)
                    {
                        new CustomMessageBox($"Pixel Canvas Error\nSlot pixels are larger than 65440px" +
                                             $"\nLongImage{addon}_{maxWidth}x{cabinetHeight}px.png" + $"\nwill not be saved and skipped)", "OK").ShowDialog();
                    }
                    else
                    {
                        bitmap.Save(longImagePath, ImageFormat.Png);
                    }
                }

                // Slots extrahieren und speichern 
                var xOffset = 0;

                // Each pass gets its own export row, so after several variants the table holds one
                // row per variant.
                AddNewRowToImportGrid();
                foreach (var row in _dataGridItems)
                {
                    var slotNumber = row.Slot;
                    // D2 pads the number to two digits, so slot 3 becomes "03".
                    var slotString = slotNumber.ToString("D2");

                    // A section of width 0 or less, once the box is confirmed, leaves an error
                    // marker in its column and ends the pass. Sections already saved in this pass
                    // stay on disk.
                    if (row.PixelWidth <= 0)
                    {
                        var messageBox = new CustomMessageBox("Slot Pixel Alert Error" + "\n" +
                                                              $"Please add a Pixel Width larger than 0 in ALL Slots" +
                                                              $"\n" +
                                                              $"(Slot_{slotString}_{addon}_{row.PixelWidth}x{cabinetHeight}px.png" +
                                                              $"\nwill not be saved and skipped)", "OK");
                        if (messageBox.ShowDialog() == true)
                        {
                            AddImageToSlot("# Slot Pixel Error - No Image saved #", slotNumber);
                            return "slot_image_error";
                        }
                    }

                    // The rectangle has to lie inside the strip. Slices of positive width fit
                    // because the strip is at least as wide as all widths together.
                    using (var slotBitmap = bitmap.Clone(new Rectangle(xOffset,
                                                                0,
                                                                row.PixelWidth,
                                                                cabinetHeight), bitmap.PixelFormat))
                    {
                        var slotFileName = $"Slot_{slotString}_{addon}_{row.PixelWidth}x{cabinetHeight}px.png";
                        var (slotPath, fileName) = GetUniqueFilePath(addonFolderPath, slotFileName);
                        slotBitmap.Save(slotPath, ImageFormat.Png);
                        // Records the second value from GetUniqueFilePath: the base name, or the
                        // versioned name without its extension.
                        AddImageToSlot(fileName ?? "", slotNumber);
                    }
                    xOffset += row.PixelWidth;
                }
            }
        }
        return "ok";
    }

    // Copy import grid to clipboard
    private void CopyImportGridToClipboard()
    {
        if(ImportGrid == null || ImportGrid.Rows.Count == 0) return;

        var stringBuilder = new StringBuilder();
        foreach (DataColumn column in ImportGrid.Columns)
        {
            stringBuilder.Append(column.ColumnName + "\t");
        }

        stringBuilder.AppendLine();
        foreach (DataRow row in ImportGrid.Rows)
        {
            foreach (var itemArray in row.ItemArray)
            {
                stringBuilder.Append(itemArray?.ToString() + "\t");
            }
            stringBuilder.AppendLine();
        }

        
        System.Windows.Clipboard.SetText(stringBuilder.ToString());
    }

    /// <summary>
    /// Returns a new tile filled with bgColor. The caller disposes it.
    /// </summary>
    private Bitmap CreateCabinetImage(int   width,
                                 int   height,
                                 Color bgColor)
    {
        var cabinet = new Bitmap(width, height, PixelFormat.Format32bppArgb); // Default: Transparent
        using (var graphics = Graphics.FromImage(cabinet))
        {
            graphics.Clear(bgColor);
        }

        return cabinet;
    }

    /// <summary>
    /// Uses the first zone in list order whose inclusive range holds the number, or white if none
    /// does. The new brush belongs to the caller, which disposes it.
    /// </summary>
    private Brush GetBrushForCabinetNumber(int cabinetNumber)
    {
        return new SolidBrush(
            _slotColor.FirstOrDefault(c => cabinetNumber >= c.FromCabinet && cabinetNumber <= c.ToCabinet)?.ColorZahl
            ?? Color.White);
    }

    /// <summary>
    /// Draws one numbered test tile: background, white tile grid, green diagonals, cyan circle, the
    /// number outlined in black and filled with its zone colour, and a red edge. The caller
    /// disposes the bitmap.
    /// </summary>
    private Bitmap CreateCabinetImage(int    width,
                                      int    height,
                                      int    cabinetNumber,
                                      bool   bgBlack,
                                      int tileX,
                                      int tileY)
    {
        // Erstellen des Bitmaps
        var cabinet = new Bitmap(width, height, PixelFormat.Format32bppArgb);

        using (var graphics = Graphics.FromImage(cabinet))
        {
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.Clear(bgBlack ? Color.Black : Color.Transparent);
    
            // Abstände für die Gitterlinien nach Eingabe setzen
            var dx = tileX;
            var dy = tileY;
            
         // Pen for drawing grid lines
            using var gridPen = new Pen(Color.White, 1);
            // Vertical lines
            for (var x = dx; dx > 0 && x < width; x += dx)
            {
                graphics.DrawLine(gridPen, x, 0, x, height);
            }
    
            // Horizontal lines
            for (var y = dy; dy > 0 && y < height; y += dy)
            {
                graphics.DrawLine(gridPen, 0, y, width, y);
            }

            // Diagonale Linien von links unten nach rechts oben & links oben nach rechts unten
            using Pen diagonalPen = new Pen(Color.FromArgb(255, 0,255,0), 1);
            graphics.DrawLine(diagonalPen, 0, 0, width, height);  // Links oben nach rechts unten
            graphics.DrawLine(diagonalPen, width, 0, 0, height);  // Rechts oben nach links unten
            
            
            // Zeichnen des mittleren Kreises mit 85% der Höhe
            using var circlePen = new Pen(Color.FromArgb(255, 0,255,255), 1);
            // The circle is 85% of the height and centred, e.g. 128 px gives
            // 108 px at offset 10.
            var circleDiameter = (int)(height*0.85);                           // 85% der Höhe
            var circleX = (width - circleDiameter) / 2;             // X-Position
            var circleY = (height - circleDiameter) / 2;              // Y-Position

            graphics.DrawEllipse(circlePen, circleX, circleY, circleDiameter, circleDiameter);
    

            // Draw cabinet number with black border and colored fill
            using var font = new Font("Arial", Convert.ToInt16(FontSizeInput.Text), System.Drawing.FontStyle.Bold);
            var text = cabinetNumber.ToString();

            // Zur Nummernfarben Zugriff
            using var fillBrush = GetBrushForCabinetNumber(cabinetNumber);

            // Create a GraphicsPath for the text
            using (var path = new GraphicsPath())
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                // The centred StringFormat and the full tile rectangle place the number in the
                // middle of the tile.
                path.AddString(text, font.FontFamily, (int)font.Style, font.Size, new RectangleF(0, 0, width, height),
                               format);

                // Draw the black border
                using var borderPen = new Pen(Color.Black, 2);
                // The outline is drawn before the fill, so the fill covers the inner half of the 2
                // px pen and a thinner black rim stays outside.
                graphics.DrawPath(borderPen, path);

                // Fill the path with the slot color
                graphics.FillPath(fillBrush, path);
            }

            // Roten Rand um das Rechteck
            using Pen borderPenRed = new Pen(Color.Red, 1);
            // Using width - 1 and height - 1 keeps the right and bottom border lines inside the
            // bitmap.
            graphics.DrawRectangle(borderPenRed, 0, 0, width - 1, height - 1);
        }
        return cabinet;
    }

    /// <summary>
    /// Accepts only "#" plus 8 hex digits in alpha, red, green, blue order, e.g. "#FFFF0000" gives
    /// A 255, R 255, G 0, B 0. Any other text throws ArgumentException.
    /// </summary>
    private Color ParseARGB(string argb)
    {
        // Regex to check ARGB format #AARRGGBB
        string pattern = @"^#([A-Fa-f0-9]{8})$";

        if (Regex.IsMatch(argb, pattern))
        {
            // Convert the ARGB string to a Color object
            return Color.FromArgb(int.Parse(argb.Substring(1, 2), System.Globalization.NumberStyles.HexNumber),
                                  int.Parse(argb.Substring(3, 2), System.Globalization.NumberStyles.HexNumber),
                                  int.Parse(argb.Substring(5, 2), System.Globalization.NumberStyles.HexNumber),
                                  int.Parse(argb.Substring(7, 2), System.Globalization.NumberStyles.HexNumber));
        }
        else
        {
            throw new ArgumentException("Falsches ARGB-Format. Bitte #AARRGGBB verwenden.");
        }
    }

    /// <summary>
    /// Returns the chosen folder, or an empty string when the dialog is cancelled or the path is
    /// blank. GenerateImages treats the empty string as no folder.
    /// </summary>
    private string SelectFolder()
    {
        var dialog = new CustomFolderDialog();
        dialog.Owner = this;
        var result = dialog.ShowDialog();
        if (result == true && !string.IsNullOrWhiteSpace(dialog.SelectedPath))
        {
            return dialog.SelectedPath;
        }

        return string.Empty;
    }

    /// <summary>
    /// Finds the path to save to and the name to record. If no file exists the base name comes back
    /// unchanged. Otherwise the user can overwrite once, overwrite all, version once, or version
    /// all. Versioning tries "_v1", "_v2" and so on, e.g. "LongImage_black_512x128px.png" becomes
    /// "LongImage_black_512x128px_v1.png".
    /// </summary>
    private (string FilePath, string BaseFileName) GetUniqueFilePath(string folderPath,
                                                             string baseFileName)
    {
        var filePath     = Path.Combine(folderPath, baseFileName);
        var fileNameOnly = baseFileName; // Dateiname ohne Pfad
        var version      = 1;

        while (File.Exists(filePath))
        {
            // Neither "all" choice has been made yet in this run, so the user is asked for each
            // existing file.
            if (_allnew == false && _overwrite == false)
            {
                var messageBox = new CustomMessageBox("There is an existing file with the name" +"\n" +
                                                      $"{baseFileName}" +"\n"+"Do you wanto to overwrite or create a new version?", "Overwrite", "New", "Overwrite All","All New");
                var result = messageBox.ShowDialog();
                if (result == true)
                {
                    // A true dialog result returns the existing path, and that file is
                    // overwritten.
                    return (filePath, baseFileName);
                }
                else if (messageBox.Result == "third")
                {
                    _overwrite = true;
                    return (filePath, baseFileName);
                }
                else if (messageBox.Result == "fourth")
                {
                    // "All New" versions this name and every later clash in the run without asking
                    // again.
                    var fileNameOnlyNew                  = Path.GetFileNameWithoutExtension(baseFileName);
                    var extension = Path.GetExtension(baseFileName);
                    filePath     = Path.Combine(folderPath, $"{fileNameOnlyNew}_v{version}{extension}");
                    fileNameOnly = $"{fileNameOnlyNew}_v{version++}";
                    _allnew = true;
                }
                else
                {
                    // Neuen Dateinamen mit Versionsnummer generieren
                    var fileNameOnlyOverwrite = Path.GetFileNameWithoutExtension(baseFileName);
                    var extension             = Path.GetExtension(baseFileName);

                    // Any other answer versions only this name. If the "_v" name also exists, the
                    // loop asks again for it.
                    filePath     = Path.Combine(folderPath, $"{fileNameOnlyOverwrite}_v{version}{extension}");
                    fileNameOnly = $"{fileNameOnlyOverwrite}_v{version++}";
                }
            }
            else if (_allnew == false && _overwrite == true)
            {
                return (filePath, baseFileName);
            }
            else
            {
                // After "All New", the version number rises until a free name is found, with no
                // prompt.
                if (_allnew == true && _overwrite == false)
                {
                    var fileNameOnlyNew                  = Path.GetFileNameWithoutExtension(baseFileName);
                    var extension = Path.GetExtension(baseFileName);
                    filePath     = Path.Combine(folderPath, $"{fileNameOnlyNew}_v{version}{extension}");
                    fileNameOnly = $"{fileNameOnlyNew}_v{version++}";
                }
            }
        }

        return (filePath, fileNameOnly);
    }

    /// <summary>
    /// Recomputes cabinet ranges only when the edited column's header text is exactly "Pixel
    /// Width".
    /// </summary>
    private void DataGrid_CellEditEnding(object                  sender,
                                         DataGridCellEditEndingEventArgs e)
    {
        // Überprüfen, ob es sich um die Spalte "Pixel Width" handelt
        if (e.Column.Header.ToString() == "Pixel Width")
        {
            UpdateCabinetRanges();
        }
    }

    private void CabinetWidthInput_TextChanged(object                  sender,
                                               TextChangedEventArgs e)
    {
        // Überprüfen, ob der Wert eine gültige Zahl ist
        if (int.TryParse(CabinetWidthInput.Text, out int _))
        {
            UpdateCabinetRanges();
        }
    }

    private void DataGrid_CurrentCellChanged(object? sender,
                                              EventArgs e)
    {
        UpdateCabinetRanges();
    }

    /// <summary>
    /// Turns the cumulative pixel widths into cabinet ranges, and a section that ends mid-cabinet
    /// shares that cabinet with the next section. Example with width 128 and widths 200, 56, 100:
    /// 1..2, then 2..2 (the total 256 ends the cabinet), then 3..3.
    /// </summary>
    private void UpdateCabinetRanges()
    {
        // The null check covers calls made before the constructor has created the list.
        if (_dataGridItems == null || _dataGridItems.Count == 0)
        {
            return;
        }

        // An empty box leaves the ranges as they are.
        if (!double.TryParse(CabinetWidthInput.Text, out var cabinetWidth))
        {
            return;
        }
        var currentCabinet = 1;
        var cumulativePixelWidth =0;
        
        foreach (var item in _dataGridItems)
        {
            // Gesamte Pixelbreite bis zu dieser Zeile berechnen
            cumulativePixelWidth += item.PixelWidth;

            // Cabinet-Bereich berechnen
            item.FromCabinet = currentCabinet;
            item.ToCabinet   = (int)Math.Ceiling(cumulativePixelWidth / cabinetWidth);

            // Überprüfen, ob die aktuelle Zeile abgeschlossen ist
            var isRowComplete = cumulativePixelWidth % cabinetWidth == 0;

            
            // Den nächsten Cabinet starten je nach Zeilen-Abschluss
            currentCabinet = isRowComplete ? item.ToCabinet + 1 : item.ToCabinet;
        }
    }
    
        /// <summary>
        /// Checks every input, asks for a folder and clears old export rows. It then runs the
        /// selected variants in turn: transparent, black, then eight solid colours. Each pass runs
        /// only while the last result is "ok" or nothing has run yet.
        /// </summary>
        private void GenerateAlphaButton_Click(object                  sender,
                                               RoutedEventArgs e)
    {
        if (_dataGridItems.Count() == 0)
        {
            return;
        }

        // Empty boxes or a size of 0 would throw while drawing, so nothing is generated.
        if (!int.TryParse(CabinetWidthInput.Text, out var cabinetWidth) || cabinetWidth <= 0 ||
            !int.TryParse(CabinetHeightInput.Text, out var cabinetHeight) || cabinetHeight <= 0 ||
            !short.TryParse(TileWidthInput.Text, out _) || !short.TryParse(TileHeightInput.Text, out _) ||
            !short.TryParse(FontSizeInput.Text, out var fontSize) || fontSize <= 0)
        {
            new CustomMessageBox("Nothing was generated!" + "\n" + "Please fix settings and retry!", "OK!").ShowDialog();
            return;
        }
        
        var tilex = Convert.ToInt16(TileWidthInput.Text);
        var tiley = Convert.ToInt16(TileHeightInput.Text);
        
        // Get Folder
        string folderPath = SelectFolder();
        // An empty result means no pass has run yet. Like "ok", it lets the next pass run.
        var result = string.Empty;

        // DataTable.Clear removes the rows and keeps the columns, so each click starts with an
        // empty export table.
        ImportGrid.Clear();

        if (ToggleTransparent.IsChecked == true)
        {
            result = GenerateImages(false, tilex,tiley, "", "", folderPath);
        }
        // == binds tighter than |, and | tighter than &&, so this reads as: black toggle on and
        // (result "ok" or empty).
        if (ToggleBlackBG.IsChecked == true && result == "ok" | result == string.Empty)
        {
            result = GenerateImages(true, tilex,tiley,"","", folderPath);
        }

        if (ToggleRGBWB.IsChecked == true)
        {
            // Each entry gives the ARGB fill and the name that becomes both the subfolder and the
            // file suffix.
            var colors = new[]
            {
                ("#FFFFFFFF", "White"),
                ("#FFFF0000", "Red"),
                ("#FF00FF00", "Green"),
                ("#FF0000FF", "Blue"),
                ("#FF00FFFF", "Cyan"),
                ("#FFFF00FF", "Magenta"),
                ("#FFFFFF00", "Yellow"),
                ("#FF000000", "Black"),
            };

            foreach (var color in colors)
            {
                string argb = color.Item1;
                string addon = color.Item2;

                // Once a pass fails, the remaining colours are skipped.
                if(result == "ok" || result == string.Empty)
                result = GenerateImages(true, tilex,tiley, argb, addon, folderPath);
            }
        }
        
        // Final Message
        if(result == "ok")
        {
            var messageBox = new CustomMessageBox("All done!" + "\n" +
                                                     "Thank you for using LEDBC Software!", "Thanks!");
            messageBox.ShowDialog();
        } else if (result == string.Empty)
        {
            var messageBox = new CustomMessageBox("Nothing was generated!" + "\n" +
                                                  "Please fix settings and retry!" + "\n" +                       "Thank you for using LEDBC Software!", "OK!");
            messageBox.ShowDialog();
        }

        // Clearing both choices makes the next generate click ask about existing files again.
        _allnew    = false;
        _overwrite = false;
    }

    // Event-Handler für den Hyperlink
    private void Hyperlink_RequestNavigate(object                  sender,
                                           RequestNavigateEventArgs e)
    {
        // Standard-Browser öffnen
        Process.Start(new ProcessStartInfo
        {
            FileName        = e.Uri.AbsoluteUri,
            UseShellExecute = true
        });
        e.Handled = true;
    }

    // Funktion zum Speichern der Konfiguration mit Save-Dialog
    private void SaveConfigWithDialog()
    {
        // Writes the current sections, zones, input texts and toggles as XML. FileMode.Create
        // replaces an existing file.
        var saveFileDialog = new SaveFileDialog
        {
            Filter = "LEDBC Configuration (*.ledbc)|*.ledbc",
            Title  = "Konfiguration speichern"
        };

        if (saveFileDialog.ShowDialog() == true)
        {
            var appConfig = new global::AppConfig
            {
                DataGridItems = _dataGridItems.ToList(),
                SlotColors    = _slotColor.ToList(),  // Umwandlung in eine serialisierbare Liste
                SlotColorsHex = _slotColor.Select(c => $"#{c.ColorZahl.A:X2}{c.ColorZahl.R:X2}{c.ColorZahl.G:X2}{c.ColorZahl.B:X2}").ToList(),
                SlotColorsFromCabinet = _slotColor.Select(c=> c.FromCabinet).ToList(),
                SlotColorsToCabinet = _slotColor.Select(c=> c.ToCabinet).ToList(),
                CabinetWidthInput        = CabinetWidthInput.Text,
                CabinetHeightInput       = CabinetHeightInput.Text,
                ToggleRGBWB              = ToggleRGBWB.IsChecked ?? false,
                ToggleTransparent        = ToggleTransparent.IsChecked ?? false,
                ToggleBlackBG            = ToggleBlackBG.IsChecked ?? false,
                TileWidthInput           = TileWidthInput.Text,
                TileHeightInput          = TileHeightInput.Text,
                FontSizeInput            = FontSizeInput.Text,
                ToggleLong               = ToggleLong.IsChecked ?? false
            };

            var xmlSerializer = new XmlSerializer(typeof(global::AppConfig));
            using (var writer = new FileStream(saveFileDialog.FileName, FileMode.Create))
            {
                xmlSerializer.Serialize(writer, appConfig);
            }
        }
    }

    // Funktion zum Laden der Konfiguration mit Open-Dialog
    private void LoadConfigWithDialog()
    {
        // Replaces the sections and zones with those from the chosen file, then restores the input
        // texts and toggles.
        var openFileDialog = new OpenFileDialog
        {
            Filter = "LEDBC Configuration (*.ledbc)|*.ledbc",
            Title  = "Konfiguration laden"
        };

        if (openFileDialog.ShowDialog() == true)
        {
            var xmlSerializer = new XmlSerializer(typeof(global::AppConfig));
            using (var reader = new FileStream(openFileDialog.FileName, FileMode.Open))
            {
                var appConfig = (global::AppConfig)xmlSerializer.Deserialize(reader);

                // Lade die DataGrid-Daten zurück
                _dataGridItems.Clear();
                // Sections come back in their saved order, and each gets an export column if it
                // has none yet.
                foreach (var item in appConfig.DataGridItems)
                {
                    _dataGridItems.Add(item);
                    AddSlotColumn(item.Slot);
                }

                _slotColor.Clear();
                // The from and to lists are read at the same index as the hex list. If any list is
                // shorter the read throws, and a malformed hex value throws in ParseARGB.
                for (int i = 0; i < appConfig.SlotColorsHex.Count; i++)
                {
                    var hexColor = appConfig.SlotColorsHex[i];                      // HEX-Farbe
                    var color        = ParseARGB(hexColor);                         // Konvertierung in Color
                    var fromCabinet  = appConfig.SlotColorsFromCabinet[i];          // FromCabinet-Wert
                    var toCabinet    = appConfig.SlotColorsToCabinet[i];            // ToCabinet-Wert

                    // Neues CabinetColor-Objekt erstellen
                    var slotColor = new CabinetColor()
                    {
                        Slot         = i + 1,                               // Slot basiert auf Index
                        ColorZahl    = color,
                        FromCabinet  = fromCabinet,
                        ToCabinet    = toCabinet
                    };
                    _slotColor.Add(slotColor);
                    
                }
                // Lade die anderen Werte zurück
                CabinetWidthInput.Text     = appConfig.CabinetWidthInput;
                CabinetHeightInput.Text    = appConfig.CabinetHeightInput;
                ToggleRGBWB.IsChecked      = appConfig.ToggleRGBWB;
                ToggleTransparent.IsChecked = appConfig.ToggleTransparent;
                ToggleBlackBG.IsChecked     = appConfig.ToggleBlackBG;
                TileWidthInput.Text       = appConfig.TileWidthInput;
                TileHeightInput.Text       = appConfig.TileHeightInput;
                FontSizeInput.Text         = appConfig.FontSizeInput;
                ToggleLong.IsChecked       = appConfig.ToggleLong;
            }
        }
    }

    // Speichern einer Konfiguration
    private void SaveButton_Click(object                  sender,
                                  RoutedEventArgs e)
    {
        SaveConfigWithDialog();
    }

    // Laden einer Konfiguration
    private void LoadButton_Click(object                  sender,
                                  RoutedEventArgs e)
    {
        LoadConfigWithDialog();
    }
    
    /// <summary>
    /// Section ranges are recomputed first because the zone split depends on the highest section
    /// cabinet. The zones are then spread evenly, which replaces ranges edited by hand.
    /// </summary>
    private void Refresh_Click(object                  sender,
                               RoutedEventArgs e)
    {
        UpdateCabinetRanges();
        UpdateSlotNumbersColor();
    }
    
    /// <summary>
    /// Blocks typed text that does not parse as an int. Example: "7" is accepted, "a" and "-" are
    /// blocked.
    /// </summary>
    private void NumericOnly(object                      sender,
                             TextCompositionEventArgs e)
    {
        // Überprüfen, ob der Text eine Zahl ist
        e.Handled = !int.TryParse(e.Text, out _);
    }

    private void TextBlockLong_MouseDown(object                  sender,
                                         MouseButtonEventArgs e)
    {
        // An unset (null) state counts as unchecked, so a click on the label checks the box.
        if (ToggleLong.IsChecked == true)
        {
            ToggleLong.IsChecked = false;
        }
        else
        {
            ToggleLong.IsChecked = true;
        }
    }

    private void TextBlockBlackBG_MouseDown(object                  sender,
                                            MouseButtonEventArgs e)
    {
        if (ToggleBlackBG.IsChecked == true)
        {
            ToggleBlackBG.IsChecked = false;
        }
        else
        {
            ToggleBlackBG.IsChecked = true;
        }
    }

    private void TextBlockAlpha_MouseDown(object                  sender,
                                          MouseButtonEventArgs e)
    {
        if (ToggleTransparent.IsChecked == true)
        {
            ToggleTransparent.IsChecked = false;
        }
        else
        {
            ToggleTransparent.IsChecked = true;
        }
    }

    private void TextBlockColors_MouseDown(object                  sender,
                                           MouseButtonEventArgs e)
    {
        if (ToggleRGBWB.IsChecked == true)
        {
            ToggleRGBWB.IsChecked = false;
        }
        else
        {
            ToggleRGBWB.IsChecked = true;
        }
    }

    /// <summary>
    /// Builds a layout from the popup. The sections get equal widths and red as their colour, the
    /// zones get random colours, and then both range calculations run.
    /// </summary>
    private void QuickConfig_Click(object sender, RoutedEventArgs e)
    {
        CustomPopup customPopup = new CustomPopup();

        // Show the popup and check if the user clicked OK
        if (customPopup.ShowDialog() == true)
        {
            // Empty fields or a section count of 0 would throw below, so the grids are left as they are.
            if (!int.TryParse(customPopup.CabinetSumme.Text, out _) || !int.TryParse(customPopup.CabinetWizX.Text, out _) ||
                !int.TryParse(customPopup.SlotSumme.Text, out var sections) || sections == 0 ||
                !int.TryParse(customPopup.Abschnitte.Text, out _))
            {
                new CustomMessageBox("Please fix settings and retry!", "OK!").ShowDialog();
                return;
            }

            // Update the textboxes with the values from the popup
            CabinetWidthInput.Text = customPopup.CabinetWizX.Text;
            CabinetHeightInput.Text = customPopup.CabinetWizY.Text;
            var panelCount = Convert.ToInt32(customPopup.CabinetSumme.Text);
            var panelX = Convert.ToInt32(customPopup.CabinetWizX.Text);
            // The section count is the divisor below, which is why 0 is rejected above.
            var slotSumme = Convert.ToInt32(customPopup.SlotSumme.Text);

            // Integer division: the remainder pixels are dropped, e.g. 10 panels of 128 px over 3
            // sections gives 426 each, 2 px lost.
            var slotValue = (panelCount*panelX)/slotSumme;

            var slotColors = Convert.ToInt32(customPopup.Abschnitte.Text);
            
            _dataGridItems.Clear();
            // Only the export rows are cleared. Columns for slots 1..n are added below if they are
            // missing.
            ImportGrid.Clear();
            for (int i = 0; i < slotSumme; i++)
            {
                _dataGridItems.Add(new RowData { Slot = (i+1) , PixelWidth = slotValue, ColorZahl = ParseARGB("#FFFF0000") });
                AddSlotColumn(i+1);
            }

            _slotColor.Clear();

            for (int i = 0; i < slotColors; i++)
            {
                Color randomColor = ColorHelper.GetRandomColor();
                _slotColor.Add(new CabinetColor { Slot = (i+1), ColorZahl = randomColor});
            }
            
            // Section ranges go first so that the zone split sees the new highest cabinet.
            UpdateCabinetRanges();
            UpdateSlotNumbersColor();
        }

    }
    
    private void BMImport_Click(object sender, RoutedEventArgs e)
    {
        // Code to copy import grid to clipboard
        CopyImportGridToClipboard();
        CopyImportGridToClipboard();
    }

    private void CustomFolderDialog_Click(object sender, RoutedEventArgs e)
    {
        CustomFolderDialog customFolderDialog = new CustomFolderDialog();
        if (customFolderDialog.ShowDialog() == true)
        {
            string selectedPath = customFolderDialog.SelectedPath;
        }
    }
}
