using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace FieldCal.Tests
{
    public class OemTests
    {
        [Fact]
        public void J13_OemPersonaShowsAllPagesAndWriteMfrWritesTheFactoryData_NotABadSerial()
        {
            using (var meter = new Meter())
            using (var app = new App())
            {
                Assert.Equal(9, app.Ui(() => app.C<TabControl>("tbTabs").TabPages.Count));
                app.Connect(meter);
                // "12x" does not parse as a serial number, so Write MFR must stop with a
                // FormatException in the status bar, before anything reaches register 903.
                app.Type("tbSerial", "12x");
                app.Click("btnWriteMFR");
                Assert.StartsWith("System.FormatException", app.Status);
                Assert.DoesNotContain(meter.Output, l => l.StartsWith("write 903 "));

                app.Type("tbSerial", "1234567");
                app.Type("cbArticle", "4120");
                app.Ui(() => app.C<ComboBox>("cbCountry").SelectedIndex = 1);
                app.Click("btnWriteMFR");
                Assert.Equal(new[] { 1234567, 4120 }, new[] { 903, 900 }.Select(meter.WrittenI32));
                Assert.Equal(new ushort[] { 1 }, meter.Written(902));
                // The location is written as 10 registers, which is 20 characters, two to a
                // register. The text itself is shorter and padded out.
                Assert.Equal(10, meter.Written(910).Length);
                Assert.Equal("SRL: 1234567,", meter.WrittenText(910));
                Assert.Equal(new ushort[] { 10 }, meter.Written(300));
                Assert.Equal(new[] { "1234567", "SRL: 1234567," }, new[] { "lblSerial", "lblLocation" }.Select(app.Text));
            }
        }

        [Fact]
        public void J14_LoadRawAveragesTheCountAndSinglePointCalWritesIt_NotWithoutATemperature()
        {
            using (var meter = new Meter())
            using (var app = new App())
            {
                app.Connect(meter);
                app.Type("tbTemp1", "warm");
                app.Click("btnSingleTemp");
                Assert.Equal("Enter current temperature in degF", app.Status);

                app.Click("btnLoadRaw1");
                Assert.Equal("31200", app.Text("tbRaw1"));
                // Loading the raw count sets register 144 to 1 and then back to 0, and both writes
                // are expected in that order.
                Assert.Equal(new[] { "write 144 = 0001", "write 144 = 0000" }, meter.Output.Where(l => l.StartsWith("write 144 ")));

                app.Type("tbTemp1", "71.3");
                app.Click("btnSingleTemp");
                Assert.Equal(31200, meter.WrittenI32(270));
                // The temperature is stored in hundredths: 71.3 becomes 7130 in register 274.
                Assert.Equal(new[] { 7130, 1, 20 }, new[] { 274, 204, 300 }.Select(r => (int)meter.Written(r)[0]));
                Assert.Equal(new[] { "0", "0" }, new[] { "tbM", "tbB" }.Select(app.Text));
            }
        }

        [Fact]
        public void J8_NextOnReferenceConnectonOpensFlowCalibration()
        {
            using (var meter = new Meter())
            using (var app = new App())
            {
                app.Connect(meter);
                app.Click("btnGoFlowCal");
                Assert.Equal("Flow Calibration", app.Ui(() => app.C<TabControl>("tbTabs").SelectedTab.Text));
                Assert.Equal("Calibration Point 1 / 10", app.Text("tbProgress"));
                App.Wait(() => meter.Output.Any(l => l.StartsWith("write 802 ")));
            }
        }

        static bool Calibrated(Meter meter) =>
            new[] { 821, 823 }.All(r => System.Math.Abs(0.02 * (short)meter.Written(r)[0]) <= 0.1) &&
            new[] { 820, 822 }.All(r => System.Math.Abs(0.002 * (short)meter.Written(r)[0]) <= 0.1);

        static void Go(App app)
        {
            // Start returns before calibration ends. The wait on the button being disabled ensures
            // the run has begun before the caller goes on.
            app.Start("btnmACal");
            App.Wait(() => !app.Ui(() => app.C<Button>("btnmACal").Enabled));
        }

        /// <summary>Connects and starts Go with the 4-20 mA stand-in readers linked to both boxes.</summary>
        static void GoLinked(App app, Meter meter)
        {
            app.Connect(meter);
            app.Type("tbmA1Src", "stubs/lj4-20 1");
            app.Type("tbmA2src", "stubs/lj4-20 2");
            Go(app);
        }

        static bool NoReaders()
        {
            // pgrep exits with 1 when no command line matches, so this is true only when no lj4-20
            // reader is still running.
            var pgrep = Process.Start("pgrep", "-f stubs/lj4-20");
            pgrep.WaitForExit();
            return pgrep.ExitCode == 1;
        }

        [Fact]
        public void J15_LinkedReadersTrimBothOutputs_SetAndReleaseForceThem_DcEcLink()
        {
            using (var meter = new Meter())
            using (var app = new App())
            {
                GoLinked(app, meter);
                App.Wait(() => app.Ui(() => app.C<Button>("btnmACal").Enabled), 120);
                Assert.True(Calibrated(meter));
                Assert.Equal(new[] { 0F, 0F }, new[] { 802, 812 }.Select(meter.WrittenFloat));

                app.Click("btnSet4");
                Assert.Equal(new[] { -0.01F, -0.01F }, new[] { 802, 812 }.Select(meter.WrittenFloat));
                app.Click("btnSet20");
                Assert.Equal(new[] { 3.01F, 100.01F }, new[] { 802, 812 }.Select(meter.WrittenFloat));
                app.Click("btnRelease");
                Assert.Equal(new[] { 0F, 0F }, new[] { 802, 812 }.Select(meter.WrittenFloat));

                app.Type("tbmA2", "");
                app.Click("button1");
                // tbmA2 was cleared first, so text appearing in it shows that its reader is
                // delivering readings again.
                App.Wait(() => app.Text("tbmA2") != "");
                app.Click("button2");
                Assert.True(NoReaders());
            }
        }

        [Fact]
        public void J15_AMeterThatStopsAnsweringEndsGoAndItsReaders()
        {
            using (var meter = new Meter())
            using (var app = new App())
            {
                GoLinked(app, meter);
                App.Wait(() => meter.Output.Any(l => l.StartsWith("write 821 ")), 60);
                // With the meter frozen, reads time out. Go must then end and close both readers
                // before the wait expires. The meter is resumed afterwards so that disposing it is
                // not blocked.
                meter.Signal("-STOP");
                App.Wait(NoReaders, 30);
                meter.Signal("-CONT");
            }
        }

        [Fact]
        public void J15_TypedReadingsAreTakenWhenTheBoxIsLeft()
        {
            using (var meter = new Meter())
            using (var app = new App())
            {
                app.Connect(meter);
                app.Ui(() => app.C<CheckBox>("cbmA1").Checked = app.C<CheckBox>("cbmA2").Checked = false);
                Go(app);
                while (!app.Ui(() => app.C<Button>("btnmACal").Enabled))
                {
                    if (!app.Status.StartsWith("Waiting for a value for: mA")) { System.Threading.Thread.Sleep(50); continue; }
                    // the user reads the meter, types it, and leaves the box
                    string output = app.Status.Substring(app.Status.Length - 1);
                    string reading = File.ReadAllText(meter.Rig + ".mA" + output).Trim();
                    app.Ui(() =>
                    {
                        app.C<TextBox>("tbmA" + output).Text = reading;
                        // Clearing the status stops the loop from answering the same prompt twice
                        // before the application shows its next one.
                        app.C<StatusStrip>("statusStrip1").Items["toolStripStatusLabel1"].Text = "";
                        // Moving the focus away makes the box's Leave take the typed value as
                        // entered.
                        app.C<Button>("btnRelease").Focus();
                    });
                }
                Assert.True(Calibrated(meter));
            }
        }
    }
}
