/*
 * Covers the i-captor connection tab against a Meter on a pseudo-terminal. It checks that the port
 * list follows plug and unplug, and tests discovery and connect by Modbus address. It also checks
 * the values read on connect, live readings while the meter is frozen and resumed, and that each
 * Set button writes its register. Assertions read controls through App on the UI thread. App.Wait
 * polls wherever the program updates the form on its own.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace FieldCal.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void J2_PortListFollowsPlugAndUnplugWhileDisconnected()
        {
            using (var app = new App())
            {
                // Reads the items afresh on each call, so the waits below see the list as the
                // program refreshes it.
                string[] ports() => app.Ui(() => app.C<ComboBox>("cbPort").Items.Cast<string>().ToArray());
                using (var meter = new Meter())
                {
                    // The new /dev/ttyUSB<n> link is expected to appear in the list and be
                    // preselected without any click.
                    App.Wait(() => ports().Contains(meter.Port));
                    Assert.Equal(meter.Port, app.Text("cbPort"));
                    // Unplug ends socat and removes the link; while disconnected the list is
                    // expected to drop it.
                    meter.Unplug();
                    App.Wait(() => !ports().Contains(meter.Port));
                }
            }
        }

        [Fact]
        public void J3_DiscoverListsTheICaptorAndConnectTalksToThePick_OrSaysThePortCannotOpen()
        {
            // The meter answers at address 7 instead of its default 42, so it has to be found by a
            // scan and picked from cbMBid.
            using (var meter = new Meter(id: 7))
            using (var app = new App())
            {
                // A port that does not exist must fail with its name in brackets.
                app.Type("cbPort", "/dev/ttyUSB99");
                app.Click("btnScan");
                Assert.Equal("Can't open port [/dev/ttyUSB99]", app.Status);

                app.Type("cbPort", meter.Port);
                app.Click("btnScan");
                // Each found device is listed as address, type, then serial:location.
                Assert.Equal(new[] { "7 i-captor 8675309:Test rig" }, app.Ui(() => app.C<ComboBox>("cbMBid").Items.Cast<string>().ToArray()));
                Assert.Equal("1 Modbus Devices Detected.  Pick an i-captor and Connect.", app.Status);

                app.Ui(() => app.C<ComboBox>("cbMBid").SelectedIndex = 0);
                app.Click("btnConnect");
                Assert.Equal("Connect: Connected to SN 8675309 @ Test rig; set units and pipe or go on...", app.Status);
                // Flow rewrites the rig file; the live reading is expected to show it to three
                // decimals.
                meter.Flow(1.5);
                App.Wait(() => app.Text("lblFlow") == "1.500");
            }
        }

        [Fact]
        public void J4_ConnectReadsTheMeterAndDisconnectReleasesIt()
        {
            using (var meter = new Meter())
            using (var app = new App())
            {
                app.Connect(meter);
                Assert.Equal("Connected.", app.Text("btnConnect"));
                Assert.Equal(Color.LightGreen, app.Ui(() => app.C<GroupBox>("gbIcaptor").BackColor));
                // The expected texts pair by position with the control names in the second array.
                Assert.Equal(new[] { "8675309", "Test rig", "1 - C m/s, lpm, liters", "2.000", "0.000", "3.000", "0.000", "100.000" },
                    new[] { "lblSerial", "lblLocation", "cbUnitMode", "tbPipeID", "tbF4mA", "tbF20mA", "tbT4mA", "tbT20mA" }.Select(app.Text));

                // The same button toggles: a second click disconnects and enables Scan again.
                app.Click("btnConnect");
                Assert.Equal("Connect", app.Text("btnConnect"));
                Assert.Equal("Disconnected.", app.Status);
                Assert.True(app.Ui(() => app.C<Button>("btnScan").Enabled));
            }
        }

        [Fact]
        public void J4_ConnectWhereNoICaptorAnswersSaysSo()
        {
            using (var meter = new Meter(id: 7))
            using (var app = new App())
            {
                // A plain Connect with the meter at address 7 opens the port, but nothing answers
                // at the address used.
                app.Connect(meter);
                Assert.Equal("Port opened, but no i-captor at that address.", app.Status);
                Assert.Equal("Connect", app.Text("btnConnect"));
            }
        }

        [Fact]
        public void J5_LiveReadingsHiccupRecoveryAndUnplug()
        {
            using (var meter = new Meter())
            using (var app = new App())
            {
                app.Connect(meter);
                meter.Flow(1.5);
                App.Wait(() => app.Text("lblFlow") == "1.500");
                // These labels are checked without waiting once lblFlow shows 1.500, so they are
                // expected to be set by then.
                Assert.Equal(new[] { "21.50", "12.250 mA", "11", "21500" }, new[] { "lblTemp", "lblmA", "lblstab", "lblCur" }.Select(app.Text));

                string connected = app.Status;
                // Freezing the meter makes polls fail: the status gains a hiccup prefix and the
                // group title turns from ✓ to …; resuming must restore the earlier status after
                // the bracket.
                meter.Signal("-STOP");
                App.Wait(() => app.Status.StartsWith("modbus hiccup...["));
                Assert.Equal("… 4120.30", app.Text("gbIcaptor"));
                meter.Signal("-CONT");
                App.Wait(() => app.Status.EndsWith("] " + connected));
                Assert.Equal("✓4120.30", app.Text("gbIcaptor"));

                // Pulling the cable while connected is expected to end the connection without a
                // click.
                meter.Unplug();
                App.Wait(() => app.Text("btnConnect") == "Connect");
                Assert.Equal("Disconnected.", app.Status);
            }
        }

        [Fact]
        public void J6_EachSetWritesItsRegister_AndPipeIdZeroWarns()
        {
            using (var meter = new Meter())
            using (var app = new App())
            {
                app.Connect(meter);
                // Each Set button is checked by the last write to its register: 1000 for units,
                // 1256 for pipe ID, 910 for location, and 805, 807, 815, 817 for the four analog
                // values in that order.
                app.Ui(() => app.C<ComboBox>("cbUnitMode").SelectedIndex = 2);
                app.Click("btnSetUnits");
                Assert.Equal(new ushort[] { 2 }, meter.Written(1000));

                app.Type("tbPipeID", "2.5");
                app.Click("btnPipeIDset");
                Assert.Equal(2.5F, meter.WrittenFloat(1256));
                Assert.Equal("Pipe ID set.", app.Status);

                app.Type("tbLocation", "Lab 3");
                app.Click("btnSetLocation");
                Assert.Equal("Lab 3", meter.WrittenText(910));
                Assert.Equal("Lab 3", app.Text("lblLocation"));

                app.Type("tbF4mA", "0.5");
                app.Type("tbF20mA", "4");
                app.Type("tbT4mA", "-10");
                app.Type("tbT20mA", "90");
                app.Click("btnSetAnalog");
                Assert.Equal(new[] { 0.5F, 4F, -10F, 90F }, new[] { 805, 807, 815, 817 }.Select(meter.WrittenFloat));

                // A pipe ID that does not parse brings up a warning; after OK, a second write to
                // 1256 sends 0.
                app.Type("tbPipeID", "none");
                app.Start("btnPipeIDset");
                app.Answer("OK");
                App.Wait(() => meter.Output.Count(l => l.StartsWith("write 1256 ")) == 2);
                Assert.Equal(0F, meter.WrittenFloat(1256));
            }
        }
    }
}
