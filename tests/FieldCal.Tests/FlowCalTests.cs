/*
 * Walks the Flow Calibration tab with a Meter whose rig file sets the flow. Each point is set on
 * the rig, typed as the reference, and accepted once lblFlow shows it. A run ends in a save dialog
 * that is answered or cancelled. The tests then read back the table written to the meter's
 * registers and the CSV saved or loaded. Calibrate types the first flow as the 20 mA maximum
 * before Restart, so that value sets the point count, and feeds every flow through Point.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace FieldCal.Tests
{
    public class FlowCalTests
    {
        /// <summary>Sets the rig to flow, types it as the reference and uses the point once it is averaged.</summary>
        static void Point(App app, Meter meter, double flow)
        {
            // Waiting for lblFlow to show the flow means the program has polled the new rig value
            // before the reference is typed; tbRef gets the invariant culture, so 1.2 is never
            // typed as 1,2.
            meter.Flow(flow);
            App.Wait(() => app.Text("lblFlow") == flow.ToString("F3"));
            app.Type("tbRef", flow.ToString(CultureInfo.InvariantCulture));
            app.Click("btnStable");
            // The point is taken once the instructions move on, either to the next flow or, after
            // the last point, to saving.
            App.Wait(() => app.Text("rtbInstructions").StartsWith("Flow") || app.Text("rtbInstructions").StartsWith("Saving"));
        }

        static void Calibrate(App app, Meter meter, string file, params double[] flows)
        {
            app.Type("tbF20mA", flows[0].ToString(CultureInfo.InvariantCulture));
            app.Click("btnRestart");
            foreach (double flow in flows) Point(app, meter, flow);
            // A null file cancels the save dialog; otherwise its name is typed and Open pressed.
            // Either way the run must reach Done.
            app.Answer(file == null ? "Cancel" : "Open", file);
            App.Wait(() => app.Text("tbProgress") == "Done.");
        }

        [Fact]
        public void J8_StartFollowsThe20mAMaximumAndEachPointSteps85PercentDownToZero()
        {
            using (var meter = new Meter())
            using (var app = new App())
            {
                app.Connect(meter);
                app.Ui(() => app.C<TabControl>("tbTabs").SelectedIndex = 2);
                // With the meter's 20 mA value of 3.000 from connect, the run has 10 points and
                // starts at 3.000.
                Assert.Equal("Calibration Point 1 / 10", app.Text("tbProgress"));
                Assert.Equal("Flow 3.000m/s...", app.Text("rtbInstructions"));

                app.Type("tbF20mA", "1.2");
                // With 1.2 as the maximum the run has 7 points.
                app.Click("btnRestart");
                Assert.Equal("Calibration Point 1 / 7", app.Text("tbProgress"));
                Point(app, meter, 1.2);
                Assert.Equal("Flow 0.80m/s...", app.Text("rtbInstructions"));
                // back on Reference Connecton, Next keeps the point saved
                app.Click("btnGoFlowCal");
                Assert.Equal("Flow 0.80m/s...", app.Text("rtbInstructions"));
                // The suggested flow is only a prompt: 0.3 is accepted although 0.80 was asked
                // for.
                Point(app, meter, 0.3);
                Assert.Equal("Flow 0.20m/s...", app.Text("rtbInstructions"));
                Assert.Equal("Calibration Point 5 / 7", app.Text("tbProgress"));
                // A point at 0 ends the run before all 7 points and goes to saving; even with the
                // save cancelled, 444 receives 2 for the three points taken.
                Point(app, meter, 0);
                Assert.Equal("Saving Calibration...", app.Text("rtbInstructions"));
                app.Answer("Cancel");
                App.Wait(() => app.Text("tbProgress") == "Done.");
                Assert.Equal(new ushort[] { 2 }, meter.Written(444));
            }
        }

        [Fact]
        public void J9_FinishSavesTheCsvAndWritesTheTable_AppendingThe410PointWhenTheLastIsNotZero()
        {
            string csv = Path.GetTempFileName();
            using (var meter = new Meter())
            using (var app = new App())
            {
                app.Connect(meter);
                Calibrate(app, meter, csv, 1.2, 0.3, 0);
                var lines = File.ReadAllLines(csv);
                // The header carries the meter's serial and location, followed by the point count,
                // a row of reference flows and a row of readings taken with them.
                Assert.StartsWith("#Cal data for s/n,8675309,Test rig,", lines[0]);
                Assert.Equal(new[] { "3", "1.2,0.3,0", "14000,5000,2000" }, lines.Skip(1));
                // The highest flow goes to 422, and the first and last readings go to 414 and 410.
                Assert.Equal(1.2F, meter.WrittenFloat(422), 4);
                Assert.Equal(new[] { 14000, 2000 }, new[] { 414, 410 }.Select(meter.WrittenI32));
                Assert.Equal(new ushort[] { 2 }, meter.Written(444));
                // Rounding to 4 places absorbs float error in the written table values.
                Assert.Equal(new[] { 0F, 0F, 0.75F, 1F, 1F, 0.25F, 0F, 0F }, new[] { 418, 450, 452, 454, 472, 474, 476, 802 }.Select(r => (float)Math.Round(meter.WrittenFloat(r), 4)));

                // all 10 points, the last above zero: the meter's 410 is appended as an 11th
                Calibrate(app, meter, null, 3.0, 2.0, 1.5, 1.0, 0.8, 0.5, 0.3, 0.2, 0.1, 0.01);
                Assert.Equal(2000, meter.WrittenI32(410));
                Assert.Equal(new ushort[] { 10 }, meter.Written(444));
                Assert.Equal(new[] { 1F, 0F }, new[] { 470, 492 }.Select(meter.WrittenFloat));
            }
            File.Delete(csv);
        }

        [Fact]
        public void J10_LoadAsksOnASerialMismatchThenFinishSendsTheFile()
        {
            string csv = Path.GetTempFileName();
            // The file's serial 1234 differs from the meter's 8675309, which makes Load ask before
            // using it.
            File.WriteAllLines(csv, new[] { "#Cal data for s/n,1234,Elsewhere,today", "3", "2,1,0", "22000,12000,2000" });
            using (var meter = new Meter())
            using (var app = new App())
            {
                app.Connect(meter);
                app.Start("btnLoad");
                app.Answer("Open", csv);
                // Cancel on that question must leave the file unused.
                app.Answer("Cancel");
                Assert.NotEqual("File loaded.  Press Finish to send to device...", app.Status);

                app.Start("btnLoad");
                app.Answer("Open", csv);
                app.Answer("OK");
                App.Wait(() => app.Status == "File loaded.  Press Finish to send to device...");
                // Finish sends the loaded table; its save dialog is cancelled, and only the meter
                // writes are checked.
                app.Start("btnFinish");
                app.Answer("Cancel");
                App.Wait(() => app.Text("tbProgress") == "Done.");
                Assert.Equal(2F, meter.WrittenFloat(422));
                Assert.Equal(new[] { 22000, 2000 }, new[] { 414, 410 }.Select(meter.WrittenI32));
                Assert.Equal(new[] { 0F, 0.5F, 1F, 1F, 0.5F, 0F }, new[] { 450, 452, 454, 472, 474, 476 }.Select(meter.WrittenFloat));
            }
            File.Delete(csv);
        }

        [Fact]
        public void J11_AccurateMAWritesTheReferencePlusAThousandthUntilUnchecked_NotWithoutASpan()
        {
            using (var meter = new Meter())
            using (var app = new App())
            {
                app.Connect(meter);
                // Index 1 of cbRefs is the rig reference; once it is connected, tbRef follows the
                // rig's starting flow of 3.
                app.Ui(() => app.C<ComboBox>("cbRefs").SelectedIndex = 1);
                app.Click("btnRefSetup");
                App.Wait(() => app.Ui(() => app.C<Button>("btnRefConnect").Enabled));
                app.Click("btnRefConnect");
                app.Ui(() => app.C<TabControl>("tbTabs").SelectedIndex = 2);
                App.Wait(() => app.Text("tbRef") == "3");

                app.Ui(() => app.C<CheckBox>("cbAccurateMA").Checked = true);
                // While checked, 802 gets the reference plus 0.001; unchecking writes 0 there.
                App.Wait(() => meter.WrittenFloat(802) == 3.001F);
                app.Ui(() => app.C<CheckBox>("cbAccurateMA").Checked = false);
                App.Wait(() => meter.WrittenFloat(802) == 0F);

                // With tbF4mA equal to the 3.000 in tbF20mA there is no span, so the check is
                // refused and cleared again.
                app.Type("tbF4mA", "3.000");
                app.Ui(() => app.C<CheckBox>("cbAccurateMA").Checked = true);
                App.Wait(() => app.Status == "Min/Max the same.  Cannot provide mA signal.");
                Assert.False(app.Ui(() => app.C<CheckBox>("cbAccurateMA").Checked));
            }
        }
    }
}
