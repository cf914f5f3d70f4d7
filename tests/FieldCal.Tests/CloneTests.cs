/*
 * Drives the Clone tab against a live Meter in several steps. It reads the meter's settings into
 * the dgvClone grid, writes them back, and edits single cells to cause errors. It then saves the
 * grid through a file dialog and reloads it in a second App run. Values reads the grid's Val
 * column on the UI thread and skips the blank new row, so each assertion sees the cells in row
 * order.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace FieldCal.Tests
{
    public class CloneTests
    {
        static string[] Values(App app) => app.Ui(() => app.C<DataGridView>("dgvClone").Rows.Cast<DataGridViewRow>()
            .Where(r => !r.IsNewRow).Select(r => (string)r.Cells["Val"].Value).ToArray());

        /// <summary>
        /// The Val column that a read from the default Meter should show, in row order; row 1 holds
        /// the pipe ID that the test spoils below, and the 14 entries match the row count checked
        /// in StartTests.
        /// </summary>
        static readonly string[] MeterValues = { "1", "2.00000", "0.00000", "3.00000", "0.00000", "100.00000", "Test rig", "8675309", "0", "0", "-100", "15", "-100", "15" };

        [Fact]
        public void J12_ReadWriteSkipsReadOnlyFactoryAndFailedRows_SaveLoadRoundTrips()
        {
            string file = Path.GetTempFileName();
            using (var meter = new Meter())
            {
                using (var app = new App())
                {
                    app.Connect(meter);
                    app.Click("btnCloneWrite");
                    // With nothing read yet, a write is expected to report 7 errors.
                    Assert.Equal("Cloned. 7 Errors.", app.Status);
                    // SIGSTOP freezes the meter process, so the read that follows gets no answers
                    // and every row shows ***; SIGCONT lets it answer again.
                    meter.Signal("-STOP");
                    app.Click("btnCloneRead");
                    meter.Signal("-CONT");
                    Assert.All(Values(app), v => Assert.Equal("***", v));
                    // Rows holding *** are expected to be skipped rather than counted: 0 errors,
                    // and nothing written to register 1000, which J6 ties to the unit mode.
                    app.Click("btnCloneWrite");
                    Assert.Equal("Cloned. 0 Errors.", app.Status);
                    Assert.DoesNotContain(meter.Output, l => l.StartsWith("write 1000 "));

                    app.Click("btnCloneRead");
                    Assert.Equal(MeterValues, Values(app));
                    // a pipe ID that does not parse is counted, and the rows after it are written
                    app.Ui(() => app.C<DataGridView>("dgvClone").Rows[1].Cells["Val"].Value = "x");
                    app.Click("btnCloneWrite");
                    Assert.Equal("Cloned. 1 Errors.", app.Status);
                    // Rows before and after the spoiled one still arrive: 1000 gets the first
                    // row's 1, and 910 and 807 get later rows.
                    Assert.Equal(new ushort[] { 1 }, meter.Written(1000));
                    Assert.Equal("Test rig", meter.WrittenText(910));
                    Assert.Equal(3F, meter.WrittenFloat(807));
                    // With cbFactory unchecked, none of these four registers is written; 1256 is
                    // the pipe ID register from J6, so the spoiled row is not sent either.
                    Assert.DoesNotContain(meter.Output, l => l.StartsWith("write 1256 ") || l.StartsWith("write 903 ") || l.StartsWith("write 900 ") || l.StartsWith("write 820 "));

                    app.Ui(() => app.C<DataGridView>("dgvClone").Rows[1].Cells["Val"].Value = MeterValues[1]);
                    // Checking cbFactory lets 900 and 823 be written, while 903 stays unwritten
                    // even now.
                    app.Ui(() => app.C<CheckBox>("cbFactory").Checked = true);
                    app.Click("btnCloneWrite");
                    Assert.Equal("Cloned. 0 Errors.", app.Status);
                    Assert.Equal(0, meter.WrittenI32(900));
                    Assert.Equal(new ushort[] { 15 }, meter.Written(823));
                    Assert.DoesNotContain(meter.Output, l => l.StartsWith("write 903 "));

                    // Start, not Click, because the save dialog blocks the click handler; Answer
                    // types the temp file name into the dialog and presses its Open button.
                    app.Start("btnCloneSave");
                    app.Answer("Open", file);
                }
                // A fresh App, so the values in the grid can only come from the file.
                using (var app = new App())
                {
                    app.Start("btnCloneLoad");
                    app.Answer("Open", file);
                    // Load reports through the status text, which is polled since the click
                    // returned at once.
                    App.Wait(() => app.Status == "Clone file loaded.  Press Write to send to device...");
                    Assert.Equal(MeterValues, Values(app));
                }
            }
            File.Delete(file);
        }
    }
}
