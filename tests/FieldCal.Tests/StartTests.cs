/*
 * Checks a fresh App with no meter attached: its four tabs, the 38400 baud default, [Manual] as
 * the first reference, 14 clone rows including Serial, and the status button resetting the status
 * text.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace FieldCal.Tests
{
    public class StartTests
    {
        [Fact]
        public void J1_FieldPersonaStartsWithFourTabsBaudReferencesAndCloneRows()
        {
            using (var app = new App())
            {
                Assert.Equal(new[] { "i-captor connection", "Reference Connecton", "Flow Calibration", "Clone" },
                    app.Ui(() => app.C<TabControl>("tbTabs").TabPages.Cast<TabPage>().Select(p => p.Text).ToArray()));
                Assert.Equal("38400", app.Text("cbBaud"));
                Assert.Equal("[Manual]", app.Ui(() => app.C<ComboBox>("cbRefs").Items[0]));
                app.Ui(() => app.C<TabControl>("tbTabs").SelectedIndex = 3);
                // Rows are read by their Name column, skipping the grid's blank new row.
                var names = app.Ui(() => app.C<DataGridView>("dgvClone").Rows.Cast<DataGridViewRow>()
                    .Where(r => !r.IsNewRow).Select(r => (string)r.Cells["Name"].Value).ToArray());
                Assert.Contains("Serial", names);
                Assert.Equal(14, names.Length);
            }
        }

        [Fact]
        public void J17_StatusButtonClearsTheStatus()
        {
            using (var app = new App())
            {
                Assert.Equal("Connect/Discover First...", app.Status);
                // The split button is reached through the status strip's Items, because a
                // ToolStripItem is not a Control that Controls.Find can return.
                app.Ui(() => ((ToolStripSplitButton)((StatusStrip)app.C<Control>("statusStrip1")).Items["toolStripSplitButton1"]).PerformButtonClick());
                Assert.Equal("...", app.Status);
            }
        }
    }
}
