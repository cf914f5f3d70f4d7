/*
 * Exercises the Reference Connection tab with the rig reference, whose reader process runs from
 * stubs/refmeter. It tests setup from the right working directory, connect and read, and toggling
 * off. It also covers the reader dying and the reader ending when the app closes. The reference
 * commands are named relative to Meter.Root, so the working directory decides whether setup
 * succeeds.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace FieldCal.Tests
{
    public class ReferenceTests
    {
        [Fact]
        public void J7_SetupConnectReadAndDisconnectTheReference_ManualSetupFails()
        {
            using (var meter = new Meter())
            using (var app = new App())
            {
                // With [Manual] still selected, setup is expected to fail.
                app.Click("btnRefSetup");
                App.Wait(() => app.Status == "Quit without success.  Manual Entry Only.");

                app.Ui(() => app.C<ComboBox>("cbRefs").SelectedIndex = 1);
                // started elsewhere, the rig's setup command is not found
                Environment.CurrentDirectory = Path.GetTempPath();
                app.Click("btnRefSetup");
                Assert.Equal("Quit without success.  Manual Entry Only.", app.Status);
                Environment.CurrentDirectory = Meter.Root;
                app.Click("btnRefSetup");
                App.Wait(() => app.Status == "Reference setup ok!  Press Connect...");
                Assert.True(app.Ui(() => app.C<Button>("btnRefConnect").Enabled));
                // tbRefInfo shows the RIG path that the Meter exported.
                Assert.Equal(meter.Rig, app.Text("tbRefInfo"));

                meter.Flow(1.25);
                app.Click("btnRefConnect");
                App.Wait(() => app.Text("refvel") == "1.25");
                Assert.Equal("1.25", app.Text("tbRef"));
                Assert.Equal("✓ Rig reference", app.Text("gbRef"));

                // A second click disconnects: the title falls back to manual and cbFromRef is
                // cleared.
                app.Click("btnRefConnect");
                Assert.Equal("x  [Manual]", app.Text("gbRef"));
                Assert.False(app.Ui(() => app.C<CheckBox>("cbFromRef").Checked));

                app.Click("btnRefConnect");
                App.Wait(() => app.Text("refvel") == "1.25");
                // Killing the reader from outside is expected to disconnect the reference on its
                // own.
                Process.Start("pkill", "-f stubs/refmeter/reader").WaitForExit();
                App.Wait(() => app.Text("btnRefConnect") == "Connect");
                Assert.Equal("x  [Manual]", app.Text("gbRef"));
            }
        }

        [Fact]
        public void J18_ClosingEndsTheReferenceReader()
        {
            using (var meter = new Meter())
            {
                using (var app = new App())
                {
                    app.Ui(() => app.C<ComboBox>("cbRefs").SelectedIndex = 1);
                    app.Click("btnRefSetup");
                    App.Wait(() => app.Ui(() => app.C<Button>("btnRefConnect").Enabled));
                    app.Click("btnRefConnect");
                    App.Wait(() => app.Text("refvel") == "3");
                }
                // pgrep exits with 1 when no process matches, so the reader must have ended with
                // the app.
                var pgrep = Process.Start("pgrep", "-f stubs/refmeter/reader");
                pgrep.WaitForExit();
                Assert.Equal(1, pgrep.ExitCode);
            }
        }
    }
}
