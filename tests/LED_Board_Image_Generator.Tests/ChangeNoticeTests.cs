/*
 * Verifies that RowData.Slot and CabinetColor.FromCabinet raise PropertyChanged with their own
 * property name when the value changes, and stay silent when the same value is assigned again.
 */
using System.Collections.Generic;
using Xunit;

namespace LED_Board_Image_Generator.Tests
{
    public class ChangeNoticeTests
    {
        [Fact]
        public void SlotAndFromCabinetNotifyOnlyOnRealChange()
        {
            var notices = new List<string>();
            var row = new RowData { Slot = 2 };
            var zone = new CabinetColor { FromCabinet = 3 };
            row.PropertyChanged += (_, e) => notices.Add("row " + e.PropertyName);
            zone.PropertyChanged += (_, e) => notices.Add("zone " + e.PropertyName);

            row.Slot = 1;
            // Assigning the value it already holds must add no notice.
            row.Slot = 1;
            zone.FromCabinet = 5;
            zone.FromCabinet = 5;

            Assert.Equal(new[] { "row Slot", "zone FromCabinet" }, notices);
        }
    }
}
