/*
 * Calibrates a flow meter over Modbus through one shared modbus object and the device address in
 * mbid. After the user connects, a timer polls live values and drives the DoStep state machine.
 * That machine pairs averaged reference flows with the device's integral reading at descending
 * flow points. btnFinish_Click then normalizes those pairs and writes them to device registers.
 * Reference readings are typed in, or come from external setup and reader processes whose output
 * arrives on other threads and is passed back with Invoke. Other tabs tune the current outputs,
 * calibrate temperature, write factory data and copy register sets to and from CSV, pausing the
 * timer first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Modbus_Poll_CS;
using log4net;
using CsvFile;
using System.IO;
using System.Management;
using System.Diagnostics;
using System.Reflection;

namespace FieldCal
{
    // This constant is essentially the number of calibration points 
    public class Form1 : Form
    {
        /// <summary>
        /// This also sizes vels and ints (plus the zero point Finish appends), sets the retry count
        /// in RETRY and the sample count in LoadRawTemp, and is written to register 300. Changing it
        /// changes all of these.
        /// </summary>
        private const int CALPTSMAX = 10;
        // these constants let windows notify apps of usb devices
        private const int WM_DEVICECHANGE = 537;
        /// <summary>
        /// WM_DEVICECHANGE wParam values for a device arrival and a completed removal, and the
        /// device type WndProc reads from the broadcast header to pick out serial ports.
        /// </summary>
        private const int DBT_DEVICEARRIVAL = 32768;
        private const int DBT_DEVICEREMOVECOMPLETE = 32772;
        private const int DBT_DEVTYP_PORT = 3;
        /// <summary>
        /// One logger for the form; statusmessage routes every status bar message through it at
        /// Info level, and btnOpenLog_Click searches its repository for the file being written.
        /// </summary>
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// WMI watchers for USB hub creation and deletion, started in Form1_Load and stopped in
        /// Form1_FormClosing; their events arrive on a worker thread, which is why the handlers
        /// reach the combo box through Invoke.
        /// </summary>
        private static ManagementEventWatcher insertWatcher;
        private static ManagementEventWatcher removeWatcher;

        /// <summary>
        /// Opened by btnScan_Click and btnConnect_Click and closed by doDisconnect; every register
        /// read and write in the form goes through this one instance, so one port and one device
        /// address are in use at a time.
        /// </summary>
        private static modbus mb = new modbus();    // the library for communicating with the icaptor

        // the default values for these, if not changed, correspond to snd num xxxxxx - i.e., factory default
        private static byte mbid = 42;
        /// <summary>
        /// Latest value of register 112, refreshed by each timer tick that finds new data, or
        /// randomized in simulated mode; the Measure state sums it as the device side of a
        /// calibration pair.
        /// </summary>
        private static int curintegral = 0;
        /// <summary>
        /// Owns the links opened for the two current-reading boxes; MakeLink and CloseLink calls
        /// are paired through ma1 and ma2.
        /// </summary>
        private static LinkedProc Links = new LinkedProc();
        private static bool icapconnected = false;
        /// <summary>
        /// Set only through refConnected; tbTabs_SelectedIndexChanged checks it to prompt for
        /// reference setup.
        /// </summary>
        private static bool refconnected = false;
        /// <summary>
        /// When true the timer skips all Modbus traffic and makes up values;
        /// icaptorConnected(false) resets it.
        /// </summary>
        private static bool simulated = false;

        /// <summary>
        /// Reference programs read from configuration in Form1_Load; cbRefs is filled from this
        /// list in the same order, so cbRefs.SelectedIndex indexes refs.Ref directly.
        /// </summary>
        private static RefPrograms refs = null;

        /// <summary>
        /// Status text saved when polling first fails; a non-empty value means the form is showing
        /// a communications pause, and the text comes back with the failure count once a read
        /// succeeds.
        /// </summary>
        private static string omessage = "";
        /// <summary>
        /// Number of polling failures in the current pause.
        /// </summary>
        private static int hiccup = 0;


        /// <summary>
        /// Target flows in descending order, indexed by flowndx; the last entry, 0.000, is the zero
        /// point, and the array length equals CALPTSMAX.
        /// </summary>
        double[] calpts = { 3.000, 2.0, 1.500, 1.000, 0.800, 0.500, 0.300, 0.200, 0.100, 0.000 };
        int startflowndx = 0;   // Flowndx of current limit
        /// <summary>
        /// Stays -1 until btnRestart_Click sets it to 0, and Connect sets it back to -1. Save adds
        /// one per stored point. The value 0 tells btnGoFlowCal_Click that nothing has been stored
        /// yet, and -1 tells the tab handler to start a calibration.
        /// </summary>
        int step = -1;
        /// <summary>
        /// Index into calpts of the current target; -1 until the first restart.
        /// </summary>
        int flowndx = -1;
        /// <summary>
        /// GoTo shows the target and waits for Use This Point. Wait lets a few polled ticks pass,
        /// Measure sums samples, and Save stores the averaged pair and picks the next target. The
        /// timer calls DoStep only in Wait and Measure.
        /// </summary>
        enum Cycle { GoTo, Wait, Measure, Save };
        Cycle clock = Cycle.GoTo;
        /// <summary>
        /// Wait calls counted since Use This Point was pressed.
        /// </summary>
        int wait = 0;
        /// <summary>
        /// Wait moves to Measure once wait exceeds this value, so with 2 the third Wait call
        /// switches.
        /// </summary>
        int WaitCnt = 2;
        /// <summary>
        /// Samples summed per point; Measure is called AverageCnt + 1 times, and the last call goes
        /// to Save.
        /// </summary>
        int AverageCnt = 5;
        /// <summary>
        /// Measure calls for the current point, including the call that triggers Save.
        /// </summary>
        int Avg = 0;
        /// <summary>
        /// Running sums during Measure, turned into averages in Save.
        /// </summary>
        float refavg = 0F;
        float intavg = 0F;
        float[] vels = new float[CALPTSMAX + 1];
        float[] ints = new float[CALPTSMAX + 1];

        /// <summary>
        /// Number of pairs stored in vels and ints, which is also the next free slot. btnLoad_Click
        /// sets it from a file, and btnFinish_Click leaves it at the index of the last pair
        /// written.
        /// </summary>
        int mycalpt = 0;
        /// <summary>
        /// Reader process started by btnRefConnect_Click. It is cleared there on disconnect, on
        /// closing, or by RefCollector_Exited, which swaps it out only if the field still holds the
        /// same process.
        /// </summary>
        private static Process RefCollector = null;
        /// <summary>
        /// Setup process started by btnRefSetup_Click, then closed and cleared in RefSetup_Exited.
        /// </summary>
        private static Process RefSetup = null;
        /// <summary>
        /// Value of register 100 at the last tick that went on to read values; an unchanged value
        /// makes the next tick return early.
        /// </summary>
        private int lasttick;
        /// <summary>
        /// Links opened for tbmA1 and tbmA2 during current-output tuning; EC closes whichever are
        /// open.
        /// </summary>
        private LinkedProc.ALinkedProc ma1 = null;
        private LinkedProc.ALinkedProc ma2 = null;
        private IContainer components;
        private Button btnConnect;
        private Button btnScan;
        private Label label1;
        private Label label2;
        private ComboBox cbMBid;
        private ComboBox cbBaud;
        private Label label13;
        private ComboBox cbPort;
        private TabControl tbTabs;
        private TabPage tbIcaptorConnect;
        private TabPage tbRefConnect;
        private Label label6;
        private Button btnSetUnits;
        private ComboBox cbRefs;
        private TabPage tbCalibrate;
        private TextBox tbProgress;
        private Button btnRestart;
        private Button btnStable;
        private Label label5;
        private TextBox tbRef;
        private RichTextBox rtbInstructions;
        private CheckBox cbFromRef;
        private CheckBox cbAccurateMA;
        private TextBox tbRefInfo;
        private Button btnRefConnect;
        private Button btnRefSetup;
        private Button btnGotoRef;
        private Button btnGoFlowCal;
        private Button btnFinish;
        private Label lblFlow;
        private Label lblFlowTag;
        private Label lblLocation;
        private Label lblSerial;
        private Button btnPipeIDset;
        private Label lblPipeIDUnits;
        private Label label11;
        private TextBox tbPipeID;
        private ComboBox cbUnitMode;
        private GroupBox gbIcaptor;
        private GroupBox gbRef;
        private Label refmodel;
        private Label refveltag;
        private System.Windows.Forms.Timer tmrIcaptor;
        private Label label3;
        private Label lblmA;
        private TextBox tbF4mA;
        private TextBox tbF20mA;
        private Label label8;
        private Label label7;
        private Label lblAccurateRef;
        private ToolStripSplitButton toolStripSplitButton1;
        private ToolStripMenuItem clearToolStripMenuItem;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private StatusStrip statusStrip1;
        private Button btnSetAnalog;
        private Label refvel;
        private Button btnLoad;
        private Label lblCur;
        private Label lblPrev;
        private Label lblstab;
        private TabPage tbCal420;
        private Button btnmACal;
        private CheckBox cbmA2;
        private CheckBox cbmA1;
        private TextBox tbmA2src;
        private TextBox tbmA2;
        private TextBox tbmA1;
        private TextBox tbmA1Src;
        private TabPage tbOEM;
        private TabPage tbStatus;
        private Button button2;
        private Button button1;
        private Label lblS2;
        private Label lblS1;
        private Label lblB2;
        private Label lblB1;
        private Label lblTarget;
        private Label lblstep;
        private Button btnSet20;
        private Button btnRelease;
        private Button btnSet4;
        private TextBox tbT4mA;
        private TextBox tbT20mA;
        private Label lblTempUnits;
        private Label label9;
        private Label lblFlowUnits;
        private Button btnSetLocation;
        private Label label4;
        private TextBox tbLocation;
        private Label label10;
        private Button btnWriteMFR;
        private Button btnNewArticle;
        private TextBox tbSerial;
        private Label label22;
        private Label label21;
        private ComboBox cbCountry;
        private Label label20;
        private ComboBox cbArticle;
        private TabPage tbTempCal;
        private Button btnWriteTempCal;
        private TextBox tbB;
        private TextBox tbM;
        private Button btnLoadRaw2;
        private Button btn2temp;
        private Button btnLoadRaw1;
        private Button btnSingleTemp;
        private TextBox tbTemp2;
        private Label label24;
        private TextBox tbRaw2;
        private TextBox tbRaw1;
        private TextBox tbTemp1;
        private Label label23;
        private TabPage tbPreFlowCal;
        private TabPage tbClone;
        private Button btnCloneSave;
        private Button btnCloneLoad;
        private Button btnCloneWrite;
        private CheckBox cbFactory;
        private Button btnCloneRead;
        private DataGridView dgvClone;
        private DataGridViewTextBoxColumn Val;
        private Label lblTempTag;
        private Label lblTemp;
        private GroupBox gbSettings;
        private GroupBox groupBox2;
        private GroupBox groupBox1;
        private ToolTip toolTip1;
        private Button btnOpenLog;




        // temporary workaround to make modbus library not crash
        private void RETRY(MethodInvoker foo)
        {
            // Runs foo and, on any exception, reruns it from the start, up to CALPTSMAX tries in
            // all. With CALPTSMAX 10, three failures then a success return normally, and ten
            // failures rethrow the tenth exception. Because the whole delegate reruns, writes that
            // succeeded before a failure inside it are repeated.
            int cnt = 0;
            Exception ohweh = null;
            while (cnt < CALPTSMAX)
            {
                try
                {
                    foo();
                }
                catch (Exception ie)
                {
                    ohweh = ie;
                    cnt++;
                    continue;
                }
                break;
            }
            // cnt stays below CALPTSMAX after any successful run, so the throw happens only when
            // every try failed.
            if (cnt == CALPTSMAX && ohweh != null)
            {
                throw ohweh;
            }
        }


        /// <summary>
        /// InitializeComponent builds every control and wires the handlers; Form1_Load does the
        /// remaining setup.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
        }

        // shows a message in the status bar and logs it
        private void statusmessage(string message)
        {
            // Refresh repaints the strip at once, so messages show even while the UI thread is
            // busy in a long loop such as the address scan. This touches controls, so callers on
            // other threads reach it through Invoke.
            toolStripStatusLabel1.Text = message;
            logger.Info(message);
            statusStrip1.Refresh();
        }


        // um - this is the modbus address we're looking for
        // we read the mbid just at start.  So, if someone else were to change it, we'd become out-of-sun
        private void Form1_Load(object sender, EventArgs e)
        {
            // The port list is filled first so cbPort has a selection before anything can be
            // opened.
            RefreshPorts("Init");
            // Index 2 is the third entry of the designer's baud list, 38400.
            cbBaud.SelectedIndex = 2;
            // Shows the first unit mode until ReadUnits replaces it with the device's own value
            // after connecting.
            cbUnitMode.SelectedIndex = 0;
            // Address used until Connect parses the chosen entry; it matches the default entry the
            // designer puts in cbMBid.
            mbid = 42;
            // Starts disconnected: the settings are disabled and the timer is off.
            icaptorConnected(false);
            try
            {
                // A configuration error is logged as fatal and rethrown, so loading stops here and
                // none of the later setup runs.
                refs = RefPrograms.GetConfig();
            }
            catch (Exception ex)
            {
                logger.Fatal(ex);
                throw ex;
            }
            // The designer's reference names are replaced by the configured ones, in the same
            // order as refs.Ref; SelectedIndex 0 needs at least one configured entry.
            cbRefs.Items.Clear();
            foreach (RefElement itm in refs.Ref)
            {
                cbRefs.Items.Add(itm.name);
            }
            cbRefs.SelectedIndex = 0;
            // Starts with manual reference entry.
            refConnected(false);

            // remove the OEM tabs if we're not running in OEM mode
            if (ConfigurationManager.AppSettings["Persona"] != "OEM")
            {
                // ToList takes a copy so pages can be removed while looping. Removing pages shifts
                // the indexes of the rest: without the OEM pages the calibration tab moves from
                // index 6 to 2, while the reference tab stays at 1.
                foreach (TabPage tp in this.tbTabs.TabPages.Cast<TabPage>().ToList())
                {
                    if (tp.Tag == "OEM")
                    {
                        tbTabs.TabPages.Remove(tp);
                    }
                }
            }

            // These are WMI calls, saying hey, tell me when a USB device arrives or departs
            {
                // WITHIN 2 has WMI check every two seconds for new USB hub instances. WndProc also
                // reports port arrivals, and USBAddEvent ignores names it has already listed.
                WqlEventQuery insertQuery = new WqlEventQuery("SELECT * FROM __InstanceCreationEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_USBHub'");
                insertWatcher = new ManagementEventWatcher(insertQuery);
                insertWatcher.EventArrived += new EventArrivedEventHandler(USBAddEvent);
                insertWatcher.Start();
                {
                    WqlEventQuery removeQuery = new WqlEventQuery("SELECT * FROM __InstanceDeletionEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_USBHub'");
                    removeWatcher = new ManagementEventWatcher(removeQuery);
                    removeWatcher.EventArrived += new EventArrivedEventHandler(USBRemoveEvent);
                    removeWatcher.Start();
                    // The clone grid is bound to the shared register table. The MBReg, SpecialSend
                    // and DT columns are hidden but still read by the clone handlers, so these
                    // names must exist in the table.
                    dgvClone.DataSource = CloneDataset.Instance.Clonevalues();
                    dgvClone.Columns["Val"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    dgvClone.Columns["Name"].DisplayIndex = 0;
                    dgvClone.Columns["Val"].DisplayIndex = 1;
                    dgvClone.Columns["Name"].Width = 70;
                    dgvClone.Columns["Val"].Width = 100;
                    dgvClone.Columns["MBReg"].Visible = false;
                    dgvClone.Columns["SpecialSend"].Visible = false;
                    dgvClone.Columns["DT"].Visible = false;
                    logger.Info("Init: Done.");
                }
            }
        }

        // this enumerates the serial ports on the machine and populates the combo box
        private void RefreshPorts(string stage)
        {
            // Rebuilds the list from the ports the system reports now; stage only labels the log
            // line.
            cbPort.Items.Clear();

            // Get a list of serial port names.
            cbPort.Items.AddRange(SerialPort.GetPortNames());

            // if we didn't see any, let the user know, and update the drop down with a None
            if (cbPort.Items.Count == 0)
            {
                logger.Debug("Init: No Serial Ports detected.");
                // With no ports only the displayed text changes and nothing is selected.
                cbPort.Text = "[None]";
            }
            else
            {
                logger.DebugFormat("{0} Serial Ports [{1}]", stage, cbPort.Items.ToString());

                // seed the box with the port detected (and initialize serial/modbus class)
                cbPort.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Stops both WMI watchers and kills the reader process if it is still running; errors
        /// while ending it are logged rather than thrown, so closing goes on.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            insertWatcher.Stop();
            removeWatcher.Stop();
            if (RefCollector != null)
            {
                try
                {
                    logger.Info("Trying to close child");
                    if (!RefCollector.HasExited)
                    {
                        RefCollector.Kill();
                    }
                    RefCollector.Close();
                    RefCollector = null;
                    logger.Info("ChildApp Closed");
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                }
            }
            logger.Info("AppClosed");
        }

        // when a new serial port is detected, we end up here
        private void USBAddEvent(object sender, EventArrivedEventArgs e)
        {
            // Called by WMI with event data on a worker thread, and by WndProc with null arguments
            // on the UI thread; only the WMI call logs the device properties.
            if (e != null)
            {
                ManagementBaseObject evnt = (ManagementBaseObject)e.NewEvent["TargetInstance"];
                logger.Debug("New device inserted{");
                foreach (PropertyData d in evnt.Properties)
                {
                    logger.Debug(d.Name + " = " + d.Value);
                }
                logger.Debug("}End device");
            }
            // Ports are added only while disconnected: the button reads Connect exactly in that
            // state, because connecting changes it to Connected.
            if( btnConnect.Text == "Connect")
            {
                foreach (var port in SerialPort.GetPortNames())
                {
                    // these used to be defined inline, but the compiler didn't want me capturing 'port'
                    MethodInvoker mi = null;
                    // Only names not yet listed are added, and each one becomes the selection, so
                    // the last new port found ends up selected. Invoke runs the change on the UI
                    // thread.
                    if (!cbPort.Items.Contains(port))
                    {
                        cbPort.Invoke(mi = () => {
                            cbPort.Items.Add(port);
                            cbPort.SelectedItem = port;
                            logger.DebugFormat("New port: {0}", port);
                            } );
                    }
                }
            }
        }

        /// <summary>
        /// While disconnected the whole list is rebuilt, which leaves the first port selected;
        /// while connected the open port is left alone.
        /// </summary>
        private void USBRemoveEvent(object sender, EventArgs e)
        {
            MethodInvoker mi = null;
            if (btnConnect.Text == "Connect")
            {
                cbPort.Invoke(mi = () => {
                    RefreshPorts("USB");
                });
            }
        }

        // this just sets the state of the buttons - for not allowing people to hit connect twice.
        private void icaptorConnected(bool isConnected)
        {
            // Commands that need the device are enabled only while connected.
            btnSetUnits.Enabled = btnGotoRef.Enabled = btnPipeIDset.Enabled = isConnected;

            // Port, baud, address and scan are locked while connected, so the settings of the open
            // connection cannot change under it.
            cbPort.Enabled = cbBaud.Enabled = cbMBid.Enabled = btnScan.Enabled = !isConnected;
            // Every control inside the settings group follows the connection state.
            foreach (Control itm in this.gbSettings.Controls)
            {
                itm.Enabled = isConnected;
            }

            gbIcaptor.BackColor = isConnected ? Color.LightGreen : Color.Empty;
            toolTip1.SetToolTip(gbIcaptor, (isConnected) ? "Connected" : "Disconnected");

            // The default branch handles false: the timer stops and simulated mode ends. The
            // button text is set back to Connect in doDisconnect, not here.
            switch (isConnected)
            {
                default:
                    tmrIcaptor.Enabled = false;
                    simulated = false;
                    gbIcaptor.Text = "x 4120.30";
                    break;

                case true:
                    tmrIcaptor.Enabled = true;
                    // Any text other than Connect makes the next press of the button disconnect.
                    btnConnect.Text = "Connected.";
                    if (!simulated )
                    {
                        gbIcaptor.Text = "✓4120.30";
                    }else
                    {
                        gbIcaptor.Text = "s 4120.30";
                    }

                    break;
            }
        }

        /// <summary>
        /// Probes addresses 1 through 254 one by one on the selected port and lists each responder
        /// in cbMBid, starting each entry with its address so btnConnect_Click can parse it. The
        /// port is opened and closed within this handler.
        /// </summary>
        private void btnScan_Click(object sender, EventArgs e)
        {
            // try attempts to open the device.  if it fails, quit,
            if (!mb.Open(cbPort.Text, int.Parse(cbBaud.Text), 8, Parity.None, StopBits.One))
            {
                statusmessage(string.Format("Can't open port [{0}]", cbPort.Text));
                return;
            }

            // attempt to open is successful.  Clear the list of ids
            cbMBid.Items.Clear();
            // Counts addresses that show the expected model text, plus addresses whose read failed
            // with a message other than No Data.
            int detect = 0;
            // Go look for the i-captors!
            // start at 1, end at 255, for every option Read where Location starts...
            // of course, if we saw stop bits and restricted the search to fewer 
            // i-captors, this would be easier...
            for (byte id = 1; id < 255; id++)
            {
                try
                {
                    statusmessage(string.Format("Trying {0}...", id));
                    // Reads 16 registers of identifying text. An exception here means no usable
                    // answer; failures whose message contains No Data are left out of the list.
                    var y = mb.ReadString(id, 950, 16);
                    // Only the first space-separated word of the text is tested for the expected
                    // model name.
                    if (y.Split(' ')[0].Contains("i-captor"))
                    {
                        statusmessage(string.Format("i-captor @ {0}...", id));
                        int serial = mb.ReadI32(id, 903);
                        string location = mb.ReadString(id, 910, 20);
                        y = string.Format("{0} i-captor {1}:{2}", id, serial, location);
                        // The entry is the address, the model, then serial:location; the leading
                        // address is what Connect reads back.
                        cbMBid.Items.Add(y);
                        detect++;
                    }
                    else
                    {
                        y = string.Format("{0} other {1}", id, y);
                        cbMBid.Items.Add(y);
                    }
                }
                catch (Exception eek)
                {
                    // An error other than No Data means something answered, so the address is
                    // listed as other and counted.
                    if (!eek.Message.Contains("No Data"))
                    {
                        cbMBid.Items.Add(string.Format("{0} other", id));
                        detect++;
                    }
                }
            }

            // OK, scan done.  Let the user know there's either something there, or not.
            statusmessage(string.Format("{0} Modbus Devices Detected.  Pick an i-captor and Connect.", detect));
            // Closing here lets Connect reopen the port with the chosen settings.
            mb.Close(); // close the port while the user mulls
            cbMBid.DroppedDown = true;
        }

        // when the user presses "connect" - this is where we end up.
        private void btnConnect_Click(object sender, EventArgs e)
        {
            // if we're not already connected.  (would be nice to make sure it's connected-to-an-icaptor)
            if (btnConnect.Text == "Connect")
            {
                // Connecting opens the port, checks that the chosen address answers, then copies
                // the device's units and analog ranges into the form before the timer starts.
                logger.WarnFormat("Trying {0} at {1} baud...", cbPort.Text,cbBaud.Text);
                statusmessage(string.Format("Trying {0} at {1} baud...", cbPort.Text, cbBaud.Text));

                // try to open the requested port.  Quit if not
                if (!mb.Open(cbPort.Text, int.Parse(cbBaud.Text), 8, Parity.None, StopBits.One))
                {
                    statusmessage(string.Format("Can't open port [{0}]", cbPort.Text));
                    logger.WarnFormat("Can't open port [{0}]", cbPort.Text);
                    return;
                }
                // were able to open the port at least!  Try to read a value (just to make sure there's something there)...
                try
                {
                    // Connect talks to the Modbus ID picked in cbMBid: the number before its first space.
                    mbid = byte.Parse(cbMBid.Text.Split(' ')[0]);
                    // Reading the serial doubles as the presence check: any failure in this block
                    // closes the port and leaves the form disconnected.
                    lblSerial.Text = string.Format("{0}", mb.ReadI32(mbid, 903));
                    lblLocation.Text = mb.ReadString(mbid, 910, 20);
                    tbLocation.Text = lblLocation.Text;
                }
                catch (Exception eek)
                {
                    statusmessage(string.Format("Port opened, but no i-captor at that address."));
                    logger.WarnFormat("Open: Error - {0}", eek.ToString());
                    // tried to connect, but nobody is home...
                    mb.Close();
                    return;
                }

                statusmessage(string.Format("Connect: Connected to SN {0} @ {1}; set units and pipe or go on...", lblSerial.Text, lblLocation.Text));
                logger.InfoFormat("Connect: Connected to SN {0} @ {1}", lblSerial.Text, lblLocation.Text);

                // get temperature, flow, and units for the i-captor
                ReadUnits();
                // The current-output ranges go into the matching boxes: 805 and 807 fill the flow
                // minimum and maximum, 815 and 817 the temperature ones. tbF20mA later sets the
                // first calibration target.
                tbF4mA.Text = string.Format("{0:F3}", mb.ReadFloat(mbid, 805));
                tbF20mA.Text = string.Format("{0:F3}", mb.ReadFloat(mbid, 807));
                tbT4mA.Text = string.Format("{0:F3}", mb.ReadFloat(mbid, 815));
                tbT20mA.Text = string.Format("{0:F3}", mb.ReadFloat(mbid, 817));

                // enable the timer.  Timer is really a state machine...
                icaptorConnected(true);
                // step -1 makes the next visit to the calibration tab start a new calibration.
                step = -1;
                return;
            }

            // the button was disconnect, so shut down.
            doDisconnect();
            logger.Info("Connect: Disconnected.");
            statusmessage("Disconnected.");
        }

        // reads all of the interesting bits for calibration - units, mode, temp
        private void ReadUnits()
        {
            // The stored mode is used directly as the combo index, so it must be 0, 1 or 2, the
            // three entries.
            cbUnitMode.SelectedIndex = mb.ReadI16(mbid, 1000);
            // C# has no octal literals, so 090, 070 and 060 are registers 90, 70 and 60; each is
            // read as 8 registers of unit text.
            lblPipeIDUnits.Text = mb.ReadString(mbid, 090, 8);
            tbPipeID.Text = string.Format("{0:F3}", mb.ReadFloat(mbid, 1256));
            lblFlowTag.Text = mb.ReadString(mbid, 070, 8);
            lblFlowUnits.Text = lblFlowTag.Text;
            lblTempTag.Text = lblTempUnits.Text = mb.ReadString(mbid, 060, 8);
        
        
        }

        /// <summary>
        /// Closes the port, sets the button back to Connect, and through icaptorConnected(false)
        /// stops the timer and locks the settings.
        /// </summary>
        private void doDisconnect()
        {
            // user pressed disconnect
            mb.Close();   // release the serial port
            statusmessage("Disconnected.");
            btnConnect.Text = "Connect";
            icaptorConnected(false);   // disable the timer/screen controls
        }

        private void btnGotoRef_Click(object sender, EventArgs e)
        {
            // Index 1 is the reference tab whether or not the OEM pages were removed, because they
            // all come after it.
            tbTabs.SelectedIndex = 1;
        }

        private void btnSetUnits_Click(object sender, EventArgs e)
        {
            // Writes the number before the first space of the chosen entry, e.g. 2 from the third
            // item, then rereads the unit texts because they depend on the mode.
            if (!mb.WriteI16(mbid, 1000, short.Parse(cbUnitMode.Text.Split(' ')[0])))
            {
                statusmessage(("ERR") );
                return;
            }
            ReadUnits();
            statusmessage("Unit Mode Saved.  Set Pipe ID for volumetric flows...");
            logger.InfoFormat("Units: Mode {0}",  short.Parse(cbUnitMode.Text.Split(' ')[0]));
        }

        private void btnSetAnalog_Click(object sender, EventArgs e)
        {
            // Each box must hold a number. A parse failure throws before the later boxes are
            // written, so earlier registers may already have changed.
            mb.WriteFloat(mbid, 805, float.Parse(tbF4mA.Text));
            mb.WriteFloat(mbid, 807, float.Parse(tbF20mA.Text));
            mb.WriteFloat(mbid, 815, float.Parse(tbT4mA.Text));
            mb.WriteFloat(mbid, 817, float.Parse(tbT20mA.Text));
        }

        private void btnPipeIDset_Click(object sender, EventArgs e)
        {
            float pipeid;
            // TryParse leaves pipeid at 0 on bad text, so an empty or invalid entry still writes 0
            // after the warning.
            if (!float.TryParse(tbPipeID.Text, out pipeid) || pipeid == 0)
            {
                MessageBox.Show("Pipe size is 0.  Volumetric results will also be 0.");
            }
            if (!mb.WriteFloat(mbid, 1256, pipeid))
            {
                statusmessage("Err");
                logger.Warn("Units: Error writing pipe ID!");
            }
            else
            {
                statusmessage("Pipe ID set.");
                logger.InfoFormat("Units: Pipe Size Set {0}", pipeid);
            }
        }

        private void refConnected(bool isConnected)
        {
            // Connecting checks From Ref so reader output fills tbRef; disconnecting clears the
            // reference display and leaves manual entry.
            refconnected = isConnected;
            if(isConnected)
            {
                gbRef.Text = "✓ " + cbRefs.Text;
                cbFromRef.Checked = true;
                cbFromRef.Enabled = true;
                btnRefConnect.Text = "Disconnect";
                btnGoFlowCal.BackColor = Color.LightGreen;
                cbAccurateMA.Enabled = true;
                lblAccurateRef.Enabled =  true;
            }
            else
            {
                gbRef.Text = "x  [Manual]";
                refmodel.Text = "------";
                refvel.Text = "";
                refveltag.Text = "";
                cbFromRef.Checked = false;
                cbFromRef.Enabled = false;
                btnRefConnect.Text = "Connect";
                btnGoFlowCal.BackColor =  DefaultBackColor;
                cbAccurateMA.Enabled = false;
                lblAccurateRef.Enabled = false;
            }
        }

        private void btnGoFlowCal_Click(object sender, EventArgs e)
        {
            // Selecting the tab runs tbTabs_SelectedIndexChanged first, which starts a calibration
            // if none is under way.
            tbTabs.SelectedTab = tbCalibrate;
            if (step == 0)// restart calibration (fresh tab start when not yet calibrating, otherwise same cal point)
            {
                btnRestart_Click(null, null);
            }
        }

        private void tbTabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A prompt is shown on the reference tab; on the calibration tab a new calibration
            // starts when none is under way.
            switch (tbTabs.SelectedIndex)
            {
                default:
                    break;
                case 1:
                    if (!refconnected)
                    {
                        statusmessage("Select the reference and press Setup.");
                    }
                    break;
                // The guard matches whatever index the calibration tab has, since removing the OEM
                // pages moves it.
                case int _ when tbTabs.SelectedTab == tbCalibrate:
                    if (step == -1 || flowndx == -1)
                    {
                        btnRestart_Click(sender, e);
                    }
                    break;
            }
        }

        /// <summary>
        /// Advances the calibration one state per call. btnStable_Click, btnRestart_Click and the
        /// timer call it, and Measure and Save call it again directly to run the next state at
        /// once.
        /// </summary>
        private void DoStep()
        {
            string target;
            switch (clock)
            {
                default:
                    break;

                case Cycle.GoTo:  // Adjust - flow
                    // For the first point, the 20 mA flow value is the target when it parses, so
                    // the top point matches the analog maximum rather than the canned value.
                    if (flowndx == startflowndx)
                    {
                        float junk = 3.0F;
                        if (float.TryParse(tbF20mA.Text, out junk))
                        {
                            target = tbF20mA.Text;
                        }
                        else
                        {
                            target = string.Format("{0:f2}", calpts[flowndx]);
                        }
                    }
                    else
                    {
                        target = string.Format("{0:f2}", calpts[flowndx]);
                    }
                    rtbInstructions.Clear();
                    rtbInstructions.SelectionColor = Color.Red;
                    rtbInstructions.AppendText("Flow ");
                    rtbInstructions.SelectionColor = Color.DarkBlue;
                    rtbInstructions.AppendText(target);
                    rtbInstructions.SelectionColor = Color.Black;
                    rtbInstructions.AppendText(lblFlowTag.Text);
                    rtbInstructions.AppendText("...");
                    tbRef.Text = "";
                    tbRef.Focus();

                    // Point numbers count from startflowndx; e.g. with startflowndx 3 the first
                    // target shows 1 / 7.
                    tbProgress.Text = string.Format("Calibration Point {0} / {1}", flowndx - startflowndx + 1, CALPTSMAX - startflowndx);
                    wait = Avg = 0;
                    refavg = intavg = 0;
                    // GoTo stays here until Use This Point is pressed; the timer does not call
                    // DoStep in this state.
                    btnStable.Enabled = true;
                    break;

                case Cycle.Wait:   // Wait - flow
                    // With manual entry there is nothing to settle, so Measure starts on the next
                    // call.
                    if (!cbFromRef.Checked)
                        clock = Cycle.Measure;
                    else
                    {
                        // Each timer tick adds one. btnStable_Click already made the first call,
                        // so with WaitCnt 2 the second tick after the press moves to Measure.
                        if (++wait > WaitCnt)
                        {
                            clock = Cycle.Measure;
                        }
                        else
                        {
                            rtbInstructions.Clear();
                            rtbInstructions.SelectionColor = Color.DarkGreen;
                            rtbInstructions.AppendText(string.Format("Wait {0}...", wait));
                        }
                    }
                    break;

                case Cycle.Measure:  // Take cal measurement - flow
                    rtbInstructions.Clear();
                    rtbInstructions.SelectionColor = Color.DarkGreen;
                    // Avg is counted before the test, so calls 1 to AverageCnt each add a sample
                    // and call AverageCnt + 1 saves.
                    rtbInstructions.AppendText(string.Format("Averaging {0} / {1}...", ++Avg, AverageCnt));
                    if (Avg > AverageCnt)
                    {
                        clock = Cycle.Save;
                        DoStep();
                    }
                    else
                    {
                        // tbRef must hold a number; with a reader it is the latest line copied in
                        // by RefCollector_OutputDataReceived. A parse error goes back to the
                        // caller.
                        refavg += float.Parse(tbRef.Text);
                        intavg += curintegral;
                    }
                    break;

                case Cycle.Save:  // Store data, and decide what to do - flow
                    // Dividing by AverageCnt gives the mean of exactly the samples summed in
                    // Measure.
                    refavg /= AverageCnt;
                    intavg /= AverageCnt;
                    lblPrev.Text = string.Format("{0}", intavg);
                    // Stores the pair at the next free slot.
                    vels[mycalpt] = refavg;
                    ints[mycalpt++] = intavg;
                    step++;
                    do
                    {
                        // Always advances at least once, then skips targets above 85% of the flow
                        // actually measured. E.g. with refavg 1.2 at the 2.0 target the limit is
                        // 1.02, so 1.5 is skipped and 1.0 comes next. The zero point never exceeds
                        // a positive limit, so the loop stops there at the latest.
                        flowndx++;
                    } while (flowndx < CALPTSMAX && refavg * 0.85 < calpts[flowndx]);
                    // Goes on while targets remain and the measured flow was above 0.05; otherwise
                    // Finish runs, e.g. right after the zero point is saved.
                    if (flowndx < CALPTSMAX && refavg > .05)
                    {
                        clock = Cycle.GoTo;
                        DoStep();
                    }
                    else
                    {
                        btnFinish_Click(null, null);
                    }
                    break;
            }
            return;
        }

        private void btnRestart_Click(object sender, EventArgs e)
        {
            // skip canned flow points that are below limit.
            try
            {
                // The extra 0.01 lets a maximum equal to a canned point include that point: 3.0
                // gives 3.01, so index 0 (3.000) comes first; 1.2 gives 1.21 and starts at index 3
                // (1.000).
                float limit = float.Parse(tbF20mA.Text) + .01F; // fudge
                int i;
                // The scan stops before the last index, so if no earlier point is below the limit
                // the start is the zero point at CALPTSMAX - 1.
                for (i = 0; i < CALPTSMAX - 1; i++)
                {
                    if (calpts[i] < limit)
                    {
                        break;
                    };
                }
                flowndx = startflowndx = i;
            }
            catch (Exception eek)
            {
                logger.Warn("FindStart", eek);
                // When the maximum does not parse, the calibration starts at the highest canned
                // point.
                flowndx = startflowndx = 0;
            }

            // Stored pairs are not cleared, but mycalpt 0 makes new points overwrite them from the
            // first slot.
            clock = Cycle.GoTo;
            step = 0;               // restart
            mycalpt = 0;
            DoStep();
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            // Reads the CSV layout btnFinish_Click writes: a header row with serial and location,
            // a row with the pair count, a row of velocities and a row of integrals.
            OpenFileDialog sfd = new OpenFileDialog();
            sfd.CheckFileExists = true;
            sfd.DefaultExt = "csv";
            sfd.Title = "Load Cal From File";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                using (CsvFileReader csv = new CsvFileReader(sfd.FileName, EmptyLineBehavior.NoColumns))
                {
                    List<string> ls = new List<string>();
                    List<string> loc = new List<string>();
                    // These local lists shadow the vels and ints fields, which is why the copies
                    // below go through this.
                    List<string> vels = new List<string>();
                    List<string> ints = new List<string>();

                    if (!csv.ReadRow(ls))
                        return;
                    // The serial in the file's second field is compared with the connected device;
                    // on a mismatch the file loads only if the user presses OK.
                    if (!lblSerial.Text.Equals(ls[1]) && MessageBox.Show(string.Format("Serial mismatch {0} vs {1}, Continue?", lblSerial.Text, ls[1]), "Warning!", MessageBoxButtons.OKCancel) != DialogResult.OK)
                    {
                        return;
                    }
                    if (!csv.ReadRow(loc))
                        return;
                    // The count must not exceed the fields' length, CALPTSMAX + 1, or the copy
                    // below throws.
                    int maxptrs = int.Parse(loc[0]);
                    if (!csv.ReadRow(vels))
                        return;
                    if (!csv.ReadRow(ints))
                        return;

                    // Setting mycalpt makes Finish send exactly the loaded pairs, with the same
                    // zero-point handling as measured ones.
                    mycalpt = maxptrs;
                    for (int i = 0; i < maxptrs; i++)
                    {
                        this.vels[i] = float.Parse(vels[i]);
                    }
                    for (int i = 0; i < maxptrs; i++)
                    {
                        this.ints[i] = float.Parse(ints[i]);
                    }
                    statusmessage("File loaded.  Press Finish to send to device...");
                }

            }

        }

        private void btnFinish_Click(object sender, EventArgs e)
        {
            // At least one stored pair is needed, since the steps below index mycalpt - 1.
            if (mycalpt < 1)
            {
                statusmessage("No calibration points to send.");
                return;
            }
            rtbInstructions.Clear();
            rtbInstructions.SelectionColor = Color.DarkGreen;
            rtbInstructions.AppendText(string.Format("Saving Calibration...", wait));

            bool timerwas;
            {
                OpenFileDialog ofd = new OpenFileDialog();
                // An open dialog with CheckFileExists off lets a new file name be typed;
                // cancelling skips the file and goes straight to writing the device.
                ofd.CheckFileExists = false;
                ofd.DefaultExt = "csv";
                ofd.Title = "Save cal to file?";
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    using (CsvFileWriter csv = new CsvFileWriter(ofd.FileName))
                    {
                        List<string> ls = new List<string>();
                        ls.Add("#Cal data for s/n");
                        ls.Add(lblSerial.Text);
                        ls.Add(lblLocation.Text);
                        ls.Add(string.Format("{0:F}", System.DateTime.Now));
                        csv.WriteRow(ls);
                        ls.Clear();
                        // The saved count excludes the zero point added below, so a reloaded file
                        // goes through the same step.
                        ls.Add(mycalpt.ToString());
                        csv.WriteRow(ls);
                        ls.Clear();
                        for (int i = 0; i < mycalpt; i++)
                            ls.Add(vels[i].ToString());
                        csv.WriteRow(ls);
                        ls.Clear();
                        for (int i = 0; i < mycalpt; i++)
                            ls.Add(ints[i].ToString());
                        csv.WriteRow(ls);
                    }
                }

            }

            tbProgress.Text = "Writing Calibration Data...";

            float midp = 0F; // midpoint is set at zero by design.
            int endint;

            // add the end doppler point
            if (vels[mycalpt - 1] < .005)
            {
                // When the last point is already near zero flow, its integral becomes the end
                // value and no pair is added.
                endint = (int)ints[mycalpt - 1];
            }
            else
            {
                // Otherwise the current value of register 410 is the end integral and a (0,
                // endint) pair is appended; the spare array slot holds it even after CALPTSMAX
                // points.
                endint = mb.ReadI32(mbid, 410);
                vels[mycalpt] = 0.0F;
                ints[mycalpt++] = endint;
            }
            // From here mycalpt is the index of the last pair, not the count; register 444
            // receives it, and the loop below includes it.
            mycalpt--;
            // The timer is paused so its polling and its writes to 802 do not interleave with
            // these writes, then it is put back as it was.
            timerwas = tmrIcaptor.Enabled;
            tmrIcaptor.Enabled = false;

            // get the X,Y pairs...
            {
                float m;
                int b;
                float yscl, xscl;
                // The first pair, the highest flow, is the anchor: b is its integral and m its
                // velocity.
                b = (int)ints[0];
                m = vels[0];
                // move these into modbus table
                mb.WriteFloat(mbid, 422, m);
                mb.WriteI32(mbid, 414, b);
                mb.WriteFloat(mbid, 418, midp);
                mb.WriteI32(mbid, 410, endint);
                mb.WriteI16(mbid, 444, (short)mycalpt);
                for (int i = 0; i <= mycalpt; i++)
                {
                    // Each pair is normalized so the first maps to x 1, y 0 and the end to x 0, y
                    // 1. E.g. vels 3.0, 1.5, 0.0 with ints 10000, 12000, 14000 give y 0, 0.5, 1
                    // and x 1, 0.5, 0.
                    yscl = (ints[i] - b) / ((float)endint - (float)b);
                    xscl = (vels[i] - midp) / (m - midp);
                    // Each float takes two registers, so y values start at 450 and x values at
                    // 472; with at most CALPTSMAX + 1 pairs the y values end at 470, just below
                    // the x block.
                    mb.WriteFloat(mbid, (ushort)(450 + (i * 2)), yscl);
                    mb.WriteFloat(mbid, (ushort)(472 + (i * 2)), xscl);
                }

                // Writing 0 to 802 and unchecking accurate output stop the timer from driving
                // register 802 with reference readings.
                mb.WriteFloat(mbid, 802, 0F);
                cbAccurateMA.Checked = false;
                tmrIcaptor.Enabled = timerwas;
            }
            tbProgress.Text = "Done.";
            rtbInstructions.Clear();
            rtbInstructions.SelectionColor = Color.DarkGreen;
            rtbInstructions.AppendText(string.Format("Done.", wait));

            cbAccurateMA.Checked = false;

        }

        private void btnStable_Click(object sender, EventArgs e)
        {
            // The reference entry is checked before anything changes, so an invalid entry leaves
            // the state at GoTo.
            float cur = 0;
            try
            {
                cur = float.Parse(tbRef.Text);
            }
            catch (Exception)
            {
                statusmessage("Reference reading not valid!");
                return;
            }

            rtbInstructions.Clear();
            rtbInstructions.SelectionColor = Color.DarkGreen;
            rtbInstructions.AppendText(string.Format("Collecting for {0:F3}...", cur));

            btnStable.Enabled = false;	// only do this once per clickable.
            // Moving to Wait is what hands control to the timer; the immediate DoStep shows the
            // first wait count.
            clock = Cycle.Wait;
            wait = 0;
            DoStep();
        }

        private void btnRefSetup_Click(object sender, EventArgs e)
        {
            // Connect stays disabled until setup exits with code 0, as handled in RefSetup_Exited.
            btnRefConnect.Enabled = false;
            RefSetup = new Process();
            // The configured command is split at its first space: the first word is the program
            // and the rest, leading space included, the arguments, e.g. cmd /c x gives cmd and "
            // /c x". A program path containing spaces would be cut at the first one.
            RefSetup.StartInfo.FileName = refs.Ref[cbRefs.SelectedIndex].setup.Split(' ')[0];
            RefSetup.StartInfo.Arguments = refs.Ref[cbRefs.SelectedIndex].setup.Substring(RefSetup.StartInfo.FileName.Length);
            RefSetup.StartInfo.UseShellExecute = false;

            RefSetup.StartInfo.RedirectStandardOutput = true;
            // EnableRaisingEvents is needed for Exited to fire; output is read line by line into
            // tbRefInfo.
            RefSetup.EnableRaisingEvents = true;
            RefSetup.Exited += new EventHandler(RefSetup_Exited);
            RefSetup.OutputDataReceived += new DataReceivedEventHandler(RefSetup_OutputDataReceived);
            try
            {
                tbRefInfo.Text = "";
                RefSetup.Start();
                RefSetup.BeginOutputReadLine();
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                statusmessage(ex.Message);
                // A null sender marks a start failure, so RefSetup_Exited shows manual entry.
                RefSetup_Exited(null, null);
            }


        }

        private void RefSetup_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Runs on a worker thread, and a null Data marks the end of output. BeginInvoke queues
            // the append on the UI thread without waiting. Each line goes in without its line
            // break, and the joined text later fills the reader's format argument.
            if (e.Data != null)
            {
                tbRefInfo.BeginInvoke(new MethodInvoker(() =>
                {
                    tbRefInfo.AppendText(e.Data);
                }));
            }
        }

        /// <summary>
        /// Runs on a worker thread when setup exits, so every control change goes through Invoke.
        /// </summary>
        private void RefSetup_Exited(object sender, EventArgs e)
        {
            MethodInvoker mi1 = null;
            MethodInvoker mi2 = null;
            MethodInvoker mi3 = null;
            // Only exit code 0 enables Connect. Any other code, or a setup that could not be started
            // (called from btnRefSetup_Click with no sender), leaves manual entry.
            if (sender != null && RefSetup.ExitCode == 0)
            {
                btnRefConnect.Invoke(mi1 = () =>
                {
                    statusmessage("Reference setup ok!  Press Connect...");
                }
                );
                btnRefConnect.Invoke(mi2 = () =>
                {
                    btnRefConnect.Enabled = true;
                    btnRefConnect.BackColor = Color.LightGreen;
                }
                );
            }
            else
            {
                btnRefConnect.Invoke(mi3 = () =>
                {
                    statusmessage("Quit without success.  Manual Entry Only.");
                    btnRefConnect.BackColor = DefaultBackColor;
                }
                );
            }
            // Close releases the process handle after its exit code was read above.
            RefSetup.Close();
            RefSetup = null;

        }

        private void btnRefConnect_Click(object sender, EventArgs e)
        {
            if (btnRefConnect.Text == "Connect")
            {
                // Setup is locked while a reader runs; disconnecting enables it again.
                btnRefSetup.Enabled = false;
                RefCollector = new Process();
                RefCollector.StartInfo.FileName = refs.Ref[cbRefs.SelectedIndex].reader.Split(' ')[0];
                // The text after the program name is a format string whose {0} is filled with
                // tbRefInfo's text, so settings printed by setup become reader arguments; e.g. a
                // remainder of {0} with setup output COM6 gives COM6. Literal braces in the
                // configured command would have to be doubled.
                RefCollector.StartInfo.Arguments = String.Format(refs.Ref[cbRefs.SelectedIndex].reader.Substring(RefCollector.StartInfo.FileName.Length), tbRefInfo.Text);
                RefCollector.StartInfo.UseShellExecute = false;
                RefCollector.StartInfo.RedirectStandardOutput = true;
                // The reader runs without a window; each line of its standard output is a
                // reference reading.
                RefCollector.StartInfo.CreateNoWindow = true;
                RefCollector.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                RefCollector.OutputDataReceived += new DataReceivedEventHandler(RefCollector_OutputDataReceived);
                RefCollector.Exited += new EventHandler(RefCollector_Exited);
                RefCollector.EnableRaisingEvents = true;
                try
                {
                    RefCollector.Start();
                    RefCollector.BeginOutputReadLine();

                    // The connected state is set only after the process has started and output
                    // reading has begun.
                    refConnected(true);
                    btnRefConnect.Text = "Disconnect";
                    statusmessage("Reference connected.");
                }
                catch (Exception ohweh)
                {
                    statusmessage(string.Format("Error launching RefProgram:{0}", ohweh.Message));
                    logger.Error(ohweh);
                    // On a start failure any partly started process is ended and released, and the
                    // form goes back to manual entry.
                    if (RefCollector != null)
                    {
                        try
                        {
                            if (!RefCollector.HasExited)
                            {
                                RefCollector.Kill();
                            }
                            RefCollector.Close();
                        }
                        catch (Exception eek)
                        {
                            logger.Error(eek);
                        }
                        RefCollector = null;
                    }
                    refConnected(false);
                }
            }
            else
            {
                // Disconnect kills and releases the reader; its Exited event may still fire
                // afterwards, which RefCollector_Exited allows for.
                if (RefCollector != null)
                {
                    if (!RefCollector.HasExited)
                    {
                        RefCollector.Kill();
                    }
                    RefCollector.Close();
                    RefCollector = null;
                }
                refConnected(false);
                btnRefConnect.Text = "Connect";
                btnRefSetup.Enabled = true;
            }
            return;
        }

        private void RefCollector_Exited(object sender, EventArgs e)
        {
            // Disconnect may already have closed and dropped this reader, so the sender is closed
            // and the field cleared only if it still holds it.
            ((Process)sender).Close();
            // CompareExchange clears the field only if it still holds this process, so a reader
            // started since then stays in place.
            Interlocked.CompareExchange(ref RefCollector, null, (Process)sender);
            // Exited runs on a worker thread, so the state change goes through Invoke.
            this.cbFromRef.Invoke(new MethodInvoker(() =>
            {
                refConnected(false);
            }));
        }

        private void RefCollector_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Each output line is taken as the current reference reading; Invoke runs the update
            // on the UI thread and waits for it. When From Ref is checked the line also replaces
            // tbRef, which Measure parses.
            this.refvel.Invoke(new MethodInvoker(() =>
            {
                refvel.Text = e.Data;
                if (cbFromRef.Checked)
                {
                    tbRef.Text = refvel.Text;
                }
            }));
        }

        // this figures out if a usb device has been added or removed and does something with that data...
        protected override void WndProc(ref Message m)
        {
            // Base handling runs first, so the form processes the message as usual.
            base.WndProc(ref m);
            if (m.Msg == WM_DEVICECHANGE)
            {
                switch (m.WParam.ToInt32())
                {
                    case DBT_DEVICEARRIVAL:
                        // Offset 4 of the broadcast header is dbch_devicetype; only serial port
                        // arrivals and removals are passed on.
                        int devicetype = Marshal.ReadInt32(m.LParam, 4);
                        if (devicetype == DBT_DEVTYP_PORT)
                        {
                            USBAddEvent(null, null);
                        }
                        break;
                    case DBT_DEVICEREMOVECOMPLETE:
                        devicetype = Marshal.ReadInt32(m.LParam, 4);
                        if (devicetype == DBT_DEVTYP_PORT)
                        {
                            USBRemoveEvent(null, null);
                        }
                        break;
                }
            }
        }

        // this is a bunch of checking to figure out what the heck is going on with the icaptor, 
        // as it is in FC, using, i think, default values
        // or, writes data to the icaptor if it's in FC mode
        private void tmrIcaptor_Tick(object sender, EventArgs e)
        {
            // Polls the device, shows communication pauses, and keeps register 802 in line with
            // the accurate-output option on the calibration tab. It also drives DoStep while
            // waiting or measuring. Any exception ends in the outer handler, so one failed tick
            // does not stop the timer.
            try
            {
                float curmA = 0;
                float curvel = 0;
                int prevtick;
                // in simulated mode, we have to emulate a device...
                if (!simulated)
                {
                    // The interval is set on each tick because simulated mode slows it to 5 s.
                    tmrIcaptor.Interval = 250;
                    // read the tick time.  If it hasn't changed, we're going too fast...
                    // if it doesn't read, there's a problem
                    // each problem-state gets recorded for status display
                    try
                    {
                        // Register 100 must change between ticks; an unchanged value means no new
                        // data, and the tick returns before reading anything or advancing DoStep.
                        prevtick = mb.ReadI16(mbid, 100);
                        if (prevtick == lasttick)
                        {
                            return;
                        }
                        lasttick = prevtick;
                    }
                    catch (Exception ohweh)
                    {
                        logger.Warn(ohweh);
                        // An error whose message contains not open disconnects the form instead of
                        // counting as a pause.
                        if (ohweh.Message.Contains("not open"))
                        {
                            logger.Error("USB Unplugged.");
                            statusmessage("Serial Unplugged.");
                            doDisconnect();
                            return;
                        }
                        // Only the first failure of a pause saves the status text and switches the
                        // display to paused; later failures just add to the count.
                        if (omessage == "")
                        {
                            hiccup = 1;
                            omessage = toolStripStatusLabel1.Text;
                            gbIcaptor.Text = "… 4120.30";
                            toolTip1.SetToolTip(gbIcaptor, "Communications paused...");
                            gbIcaptor.BackColor = Color.Azure;
                        }
                        else
                        {
                            ++hiccup;
                        }
                        statusmessage(string.Format("modbus hiccup...[{0}]", hiccup));
                        return;
                    }

                    // if we recovered, clear the message...
                    if (omessage != "")
                    {
                        // The first successful read after failures restores the previous status
                        // text, prefixed with the failure count, and the connected look.
                        gbIcaptor.Text = gbIcaptor.Text = "✓4120.30";
                        statusmessage(string.Format("[{0}] {1}",hiccup,omessage));
                        omessage = "";
                        toolTip1.SetToolTip(gbIcaptor, "Communications resumed...");
                        gbIcaptor.BackColor = Color.LightGreen;
                    }
                    // read the interesting values.  All of these "just work", because for the duration of this call,
                    // we had the port open and selected the correct modbus address earlier
                    curintegral = mb.ReadI32(mbid, 112);
                    curvel = mb.ReadFloat(mbid, 6);
                    curmA = mb.ReadFloat(mbid, 800);
                    lblTemp.Text = string.Format("{0:F2}", mb.ReadFloat(mbid, 4));
                    lblmA.Text = string.Format("{0:F3} mA", curmA);
                    int stab = mb.ReadI16(mbid, 115);
                    int mag = mb.ReadI32(mbid, 116);
                    lblCur.Text = string.Format("{0}", mag);
                    lblstab.Text = string.Format("{0}", stab);

                    // Register 802 is written only while the calibration tab is shown.
                    if (tbTabs.SelectedTab == tbCalibrate)  // cal mode...
                    {
                        if (cbAccurateMA.Checked)
                        {
                            try
                            {
                                // if we're to make the .01mA difference effective, we turn on AutoFC
                                var f4 = float.Parse(tbF4mA.Text);
                                var f20 = float.Parse(tbF20mA.Text);
                                // Equal minimum and maximum leave no output span, so accurate
                                // output is turned off.
                                if (f4 == f20)
                                {
                                    cbAccurateMA.Checked = false;
                                    statusmessage("Min/Max the same.  Cannot provide mA signal.");
                                }
                                else
                                {
                                    var reading = float.Parse(tbRef.Text);
                                    // Writes the reference reading plus 0.001 on every tick; e.g.
                                    // a reading of 1.5 writes 1.501.
                                    mb.WriteFloat(mbid, 802, (float)(reading + .001));
                                }
                            }
                            catch (Exception eek)
                            {
                                cbAccurateMA.Checked = false;
                                logger.Warn("AccurateMA", eek);
                            }
                        }
                        else
                        {
                            // With accurate output off, 0 is written on every tick while this tab
                            // is shown.
                            mb.WriteFloat(mbid, 802, (float)(0.0));
                        }
                    }
                }
                else
                {
                    // Simulated values: an integral of 10000 to 10100 and a velocity of 3.14 to
                    // 3.15 every 5 s, with no Modbus traffic.
                    Random rnd = new Random();
                    tmrIcaptor.Interval = 5000;
                    curintegral = (int)(10000 + rnd.NextDouble() * 100);
                    curvel = (float)(3.14 + rnd.NextDouble() * 0.01);
                }
                lblFlow.Text = string.Format("{0:F3}", curvel);
                // go autocal...
                if (clock == Cycle.Measure || clock == Cycle.Wait)
                {
                    // Wait and Measure advance only here, once per tick that has new data.
                    DoStep();
                }
            }
            catch (Exception oops)
            {
                this.statusStrip1.Text += ".";
                logger.Error("DAQTick", oops);
            }

        }

        // switches into simulated mode
        private void button1_Click(object sender, EventArgs e)
        {
            // simulated must be set before icaptorConnected(true), which reads it to choose the
            // group title.
            simulated = true;
            icaptorConnected(true);
            statusmessage("4120.30 sim connected; next.");
        }

        private void cbAccurateMA_CheckedChanged(object sender, EventArgs e)
        {
            // by design, when this is turned off, turn off .001 hack
            if (!this.cbAccurateMA.Checked)
            {
                // Clears 802 at once when accurate output is turned off on a real, connected
                // device; while disconnected (the button reads Connect) or simulated, nothing is
                // written.
                if (!simulated && this.btnConnect.Text != "Connect")
                {
                    mb.WriteFloat(mbid, 802, (float)(0.0));
                }
            }
        }

        private void toolStripSplitButton1_ButtonClick(object sender, EventArgs e)
        {
            // Resets only the label; nothing is logged.
            toolStripStatusLabel1.Text = "...";
        }

        /// <summary>
        /// Tunes both current outputs. 802 and 812 are forced just below the low ends read from 805
        /// and 815, and converge steers 821 (channel 1) and 823 (channel 2) until each measured
        /// current is near 4 mA. The same is then done above the high ends from 807 and 817,
        /// steering 820 and 822 toward 20 mA.
        /// </summary>
        private void btnmACal_Click(object sender, EventArgs e)
        {
            var mbstate = false;

            int flip = 0;
            MethodInvoker mi1 = null;
            MethodInvoker mi2 = null;

            // The button and timer are disabled for the whole run; the finally block turns both
            // back on.
            btnmACal.Enabled = false;
            flip = 0;
            tmrIcaptor.Enabled = false;
 
            // Any open links are closed first, then new ones are opened for the checked channels,
            // 500 ms apart, with messages pumped in between.
            EC(sender, e);
            if (cbmA1.Checked)
            {
                ma1 = Links.MakeLink(tbmA1, tbmA1Src.Text, true, false);
            }
            Application.DoEvents();
            Thread.Sleep(500);
            if (cbmA2.Checked)
            {
                ma2 = Links.MakeLink(tbmA2, tbmA2src.Text, true, false);
            }
            Application.DoEvents();
            Thread.Sleep(500);
            try
            {
                    // usually homes in the second time, according to tests.
                for (; !mbstate && flip < 5; flip++)
                {
                    // A pass counts as done only if all four converge calls find their reading
                    // already in tolerance; at most five passes run.
                    mbstate = true;

                    // clear first.   
                    RETRY(mi1=()=>
                    {
                        // Writes 0.01 below each low range end, twice with pauses; RETRY reruns
                        // the whole sequence on any failure.
                        mb.WriteFloat(mbid, 802, mb.ReadFloat(mbid, 805) - .01F);
                        mb.WriteFloat(mbid, 812, mb.ReadFloat(mbid, 815) - .01F);
             
                        lblTarget.Text = "4.0";
                        Application.DoEvents();
                        Thread.Sleep(500);
                        mb.WriteFloat(mbid, 802, mb.ReadFloat(mbid, 805) - .01F);
                        mb.WriteFloat(mbid, 812, mb.ReadFloat(mbid, 815) - .01F);
                        Application.DoEvents();
                        Thread.Sleep(500);
                    });

                    // Steps shrink with each pass: -10, -8, -6, -4, -2 for flip 0 to 4. &= still
                    // calls every converge after a failure, so all four settings are adjusted on
                    // each pass.
                    mbstate &= converge(tbmA1,4, (int)(-10 * (1 - flip / 5d)), 821, lblB1);
                    mbstate &= converge(tbmA2, 4, (int)(-10 * (1 - flip / 5d)), 823, lblB2);

                   RETRY(mi2 =()=>
                   {
                        // clear first.   
                        mb.WriteFloat(mbid, 802, mb.ReadFloat(mbid, 807) + .01F);
                        mb.WriteFloat(mbid, 812, mb.ReadFloat(mbid, 817) + .01F);
                        lblTarget.Text = "20.0";
                        Application.DoEvents();
                        Thread.Sleep(500);
                        mb.WriteFloat(mbid, 802, mb.ReadFloat(mbid, 807) + .01F);
                        mb.WriteFloat(mbid, 812, mb.ReadFloat(mbid, 817) + .01F);
                        Application.DoEvents();
                        Thread.Sleep(500);
                    });
                    // The high-end steps are 200, 160, 120, 80 and 40 over the five passes.
                    mbstate &= converge(tbmA1,20, (int)(200 * (1 - flip / 5d)), 820, lblS1);
                    mbstate &= converge(tbmA2, 20, (int)(200 * (1 - flip / 5d)), 822, lblS2);

                }
                // The outputs are released after the loop; the finally block then closes the links
                // and restarts the timer, even after an exception.
                mb.WriteFloat(mbid, 802, 0F);
                mb.WriteFloat(mbid, 812, 0F);
            }
            finally
            {
                if (cbmA1.Checked)
                {
                    Links.CloseLink(ma1);
                }
                if (cbmA2.Checked)
                {
                    Links.CloseLink(ma2);
                }
                btnmACal.Enabled = true;
                tmrIcaptor.Enabled = true;
            }
            return;
        }

        /// <summary>
        /// Steers one register until the current read from src is within 0.1 mA of target, and
        /// returns true only if it already was before any change.
        /// </summary>
        private bool converge(TextBox src,double target, int initstep, ushort mbreg, Control cvar)
        {
            float ma = 0;
            float tolerance = .1F;
            int pstep;
            MethodInvoker mi2 = null;
 
            // GetText waits until the box is confirmed, so each reading needs a validated value,
            // given with Enter or by leaving the box.
            RETRY(() =>
            {
                ma = float.Parse( GetText(src) );
            } );
            pstep = initstep;
            int prev = 0;
            if (Math.Abs(ma - target) > tolerance)
            {
                // Stops once within tolerance or once the step has shrunk to 1 or less.
                while (Math.Abs(ma - target) > tolerance && Math.Abs(pstep) > 1)
                {
                    int curpt = 1;
                    // The lambda captures curpt and pstep, not their values, so the write uses the
                    // freshly read register and the step chosen below.
                    var mi1 = new MethodInvoker(() =>
                    {
                        mb.WriteI16(mbid, mbreg, (short)(curpt + pstep));
                    }
                    );
                    // The register is re-read until a read succeeds, up to CALPTSMAX attempts as in
                    // RETRY. The write then adds pstep to this fresh value.
                    int tries = 0;
                    while(true)
                    {
                        try {
                            curpt = mb.ReadI16(mbid, mbreg);
                        } catch (Exception) when (++tries < CALPTSMAX) {
                            {
                                continue;
                            }
                        }
                        break;
                    }

                    // Shows the register's current value in the given label.
                    cvar.Text = curpt.ToString();
                    // Above target the step takes initstep's sign, below it the opposite sign. A
                    // step that exactly reverses the last one is halved: e.g. -10 then 10 becomes
                    // 5, then -5 becomes -2, then 2 becomes 1, which ends the loop.
                    if (ma > target)
                    {
                        pstep = Math.Abs(pstep) * Math.Sign(initstep); 
                        if( prev + pstep == 0)
                        {
                            pstep /= 2;
                        }
                        prev = pstep;
                    }
                    else
                    {
                        pstep = -Math.Abs(pstep) * Math.Sign(initstep); 
                        if (prev + pstep == 0)
                        {
                            pstep /= 2;
                        }
                        prev = pstep;
                    }
                    lblstep.Text = pstep.ToString();
                    // RETRY repeats the write on failure; the 500 ms pause lets the output settle
                    // before it is read again.
                    RETRY(mi1);
                    Thread.Sleep(500);
                    RETRY(mi2 = () =>
                    {
                        ma = float.Parse(GetText(src) );
                    } );
                }
                // Any run that had to adjust returns false, even if it ended in tolerance, so the
                // caller makes another pass.
                return false;
            }
            return true;
        }
        private string GetText(TextBox src)
        {
            // The first call for a box hooks the Validated and Enter handlers once; AcceptsReturn
            // doubles as the mark that this was done.
            if (!src.AcceptsReturn)
            {
                src.AcceptsReturn = true;
                src.Validated += new System.EventHandler(TagOnValidated);
                src.KeyPress += new System.Windows.Forms.KeyPressEventHandler(EnterValidates);
                src.Tag = "";
            }

            // An empty Tag means no confirmed value is waiting, so the user is prompted and the
            // box focused.
            if (src.Tag == "")
            {
                statusmessage(string.Format("Waiting for a value for: {0}", src.AccessibleName ?? src.Name));
                src.Focus();
                src.SelectAll();
            }
            // Pumps messages every 100 ms until TagOnValidated marks the box; other handlers can
            // run during this wait.
            while (src.Tag != "*")
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }
            // Resetting Tag makes the next call wait for a new confirmation; a box confirmed
            // before the call returns at once.
            src.Tag = "";
            return src.Text;
        }

        private void EnterValidates(object sender, KeyPressEventArgs e)
        {
            // Enter (character 13) calls the framework's non-public PerformControlValidation
            // through reflection, so the box validates without losing focus and TagOnValidated
            // fires.
            if (e.KeyChar == 13)
            {
                Type t = sender.GetType();
                t.InvokeMember("PerformControlValidation",
                    System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.NonPublic |
                    System.Reflection.BindingFlags.InvokeMethod, null, sender, new object[] { true });
                //Mark event as handled so we don't get a "ding" sound from the textbox keypress.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Sets the mark that GetText waits for.
        /// </summary>
        private void TagOnValidated(object sender, EventArgs e)
        {
            ((TextBox)sender).Tag = "*";

        }
        /// <summary>
        /// Reopens the links: closes both, then opens one for each checked channel, 500 ms apart.
        /// </summary>
        private void DC(object sender, EventArgs e)
        {
            EC(sender, e);
            if (cbmA1.Checked)
            {
                ma1 = Links.MakeLink(tbmA1, tbmA1Src.Text, true, false);
            }
            Thread.Sleep(500);
            if (cbmA2.Checked)
            {
                ma2 = Links.MakeLink(tbmA2, tbmA2src.Text, true, false);
            }
        }
        /// <summary>
        /// Closes and clears each open link; a null link is passed over.
        /// </summary>
        private void EC(object sender, EventArgs e)
        {
            if (ma1 != null)
            {
                Links.CloseLink(ma1);
                ma1 = null;
            }
            if(ma2 !=null)
            {
                Links.CloseLink(ma2);
                ma2 = null;
            }
        }
        /// <summary>
        /// Writes 0 to 802 and 812, the same value written when the outputs are released after
        /// tuning.
        /// </summary>
        private void btn_ReleaseClicked(object sender, EventArgs e)
        {
            mb.WriteFloat(mbid, 802, (float)(0.0));
            mb.WriteFloat(mbid, 812, (float)(0.0));
        }
        /// <summary>
        /// Forces each output 0.01 below its low range end; e.g. a low end of 0.0 writes -0.01.
        /// </summary>
        private void btnSet4_Clicked(object sender, EventArgs e)
        {
            mb.WriteFloat(mbid, 802, (float)(mb.ReadFloat(mbid, 805) - .01F));
            mb.WriteFloat(mbid, 812, (float)(mb.ReadFloat(mbid, 815) - .01F));
        }
        /// <summary>
        /// Forces each output 0.01 above its high range end; e.g. 3.0 writes 3.01.
        /// </summary>
        private void btnSet20_clicked(object sender, EventArgs e)
        {
            mb.WriteFloat(mbid, 802, (float)(mb.ReadFloat(mbid, 807) + .01F));
            mb.WriteFloat(mbid, 812, (float)(mb.ReadFloat(mbid, 817) + .01F));
        }

 

        /// <summary>
        /// Writes up to 20 registers of location text, then reads it back so the label shows what
        /// the device holds.
        /// </summary>
        private void btnLocationset_Click(object sender, EventArgs e)
        {
            mb.WriteString(mbid, 910, tbLocation.Text, 20);
            lblLocation.Text = mb.ReadString(mbid, 910, 20);
        }

        private void btnCloneRead_Click(object sender, EventArgs e)
        {
            // The timer is paused while every row with a register is read according to its DT
            // type; a failed row shows ***, which btnCloneWrite_Click skips.
            tmrIcaptor.Enabled = false;
            foreach (DataGridViewRow row in dgvClone.Rows)
            {
                if (row.Cells["MBReg"].Value != null)
                {
                    try
                    {
                        switch ((TypeDef)((DataRowView)row.DataBoundItem)[(int)CloneDataset.Column_Index.DT])
                        {
                            case (TypeDef.mbfloat):
                                {
                                    var junk = mb.ReadFloat(mbid, (ushort)((Int16)row.Cells["MBReg"].Value));
                                    row.Cells["Val"].Value = string.Format("{0:0.00000}", junk);
                                }
                                break;
                            case (TypeDef.mbint16):
                                {
                                    var junk = mb.ReadI16(mbid, (ushort)((Int16)row.Cells["MBReg"].Value));
                                    row.Cells["Val"].Value = string.Format("{0:0}", junk);
                                }
                                break;
                            case (TypeDef.mbint32):
                                {
                                    // 32-bit values are shown as unsigned numbers.
                                    var junk = (float)(uint)mb.ReadI32(mbid, (ushort)((Int16)row.Cells["MBReg"].Value));
                                    row.Cells["Val"].Value = string.Format("{0:0}", junk);
                                }
                                break;
                            case (TypeDef.mbstring6):
                                {
                                     var junk = mb.ReadString(mbid, (ushort)((Int16)row.Cells["MBReg"].Value),6);
                                    row.Cells["Val"].Value = string.Format("{0}", junk);
                                }
                                break;
                            case (TypeDef.mbstring20):
                                {
                                    var junk = mb.ReadString(mbid, (ushort)((Int16)row.Cells["MBReg"].Value),20);
                                    row.Cells["Val"].Value = string.Format("{0}", junk);
                                }
                                break;
                            default:
                                throw new NotImplementedException("Invalid Data Type");
                        }
                    }
                    catch (Exception)
                    {
                        row.Cells["Val"].Value = "***";
                    }
                }
            }
            tmrIcaptor.Enabled = true;
        }

        private void btnCloneWrite_Click(object sender, EventArgs e)
        {
            // Rows are written in grid order. Rows without a register are skipped, as are
            // read-only rows (SpecialSend 1), factory rows (2) unless FactoryAlso is checked, and
            // rows showing ***; each skip puts its reason in the tooltip.
            int errcnt = 0;
            tmrIcaptor.Enabled = false;
            foreach (DataGridViewRow row in dgvClone.Rows)
            {
                if (row.Cells["MBReg"].Value == null)
                {
                    row.Cells["Val"].ToolTipText = "NoRegister";
                    continue;
                }
                if (row.Cells["SpecialSend"].Value != DBNull.Value && (Int16?)(row.Cells["SpecialSend"].Value) == (Int16)1)
                {
                    row.Cells["Val"].ToolTipText = "Read Only";
                    continue;
                }
                if (row.Cells["SpecialSend"].Value != DBNull.Value && (Int16?)(row.Cells["SpecialSend"].Value) == (Int16)2)
                {
                    if (!cbFactory.Checked)
                    {
                        row.Cells["Val"].ToolTipText = "Factory Not Checked";
                        continue;
                    }
                }
                if (row.Cells["Val"].Value?.ToString() == "***")
                {
                    row.Cells["Val"].ToolTipText = "No Value";
                    continue;
                }

                try
                {
                    switch ((TypeDef)((DataRowView)row.DataBoundItem)[(int)CloneDataset.Column_Index.DT])
                    {
                        case (TypeDef.mbfloat):
                            mb.WriteFloat(mbid, (ushort)((Int16)row.Cells["MBReg"].Value), float.Parse(row.Cells["Val"].Value.ToString()));
                            break;
                        case (TypeDef.mbint16):
                            mb.WriteI16(mbid, (ushort)((Int16)row.Cells["MBReg"].Value), Int16.Parse(row.Cells["Val"].Value.ToString()));
                            break;
                        case (TypeDef.mbint32):
                            mb.WriteI32(mbid, (ushort)((Int16)row.Cells["MBReg"].Value), Int32.Parse(row.Cells["Val"].Value.ToString()));
                            break;
                        case (TypeDef.mbstring6):
                            mb.WriteString(mbid, (ushort)((Int16)row.Cells["MBReg"].Value), row.Cells["Val"].Value.ToString(), 6);
                            break;
                        case (TypeDef.mbstring20):
                            mb.WriteString(mbid, (ushort)((Int16)row.Cells["MBReg"].Value), row.Cells["Val"].Value.ToString(), 20);
                            break;
                        default:
                            throw new NotImplementedException("Invalid Data Type");
                    }
                    row.Cells["Val"].ToolTipText = "";
                }
                catch (Exception eek)
                {
                    // A row that was not written changes neither the address nor the baud rate.
                    row.Cells["Val"].ToolTipText = eek.ToString();
                    errcnt++;
                    continue;
                }
                // After a successful write, SpecialSend 10 switches mbid to the new address and 11
                // passes the new value to mb.ResetBaud, so rows after these in the grid go to the
                // new address or speed.
                if (row.Cells["SpecialSend"].Value != DBNull.Value && (Int16?)(row.Cells["SpecialSend"].Value) == (Int16)10)
                {
                    mbid = Byte.Parse(row.Cells["Val"].Value.ToString());
                }
                if (row.Cells["SpecialSend"].Value != DBNull.Value && (Int16?)(row.Cells["SpecialSend"].Value) == (Int16)11)
                {
                    mb.ResetBaud(Int32.Parse(row.Cells["Val"].Value.ToString()));
                }
            }
            statusmessage(string.Format("Cloned. {0} Errors.", errcnt));
            tmrIcaptor.Enabled = true;
        }

        private void btnCloneSave_Click(object sender, EventArgs e)
        {
            // Writes a header row with serial, location and time, then the grid's column names,
            // then every row whose first cell has a value, with empty cells as empty fields.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.CheckFileExists = false;
            ofd.DefaultExt = "csv";
            ofd.Title = "Save Clone Parameters to file?";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                using (CsvFileWriter csv = new CsvFileWriter(ofd.FileName))
                {
                    List<string> ls = new List<string>();
                    ls.Add("#Clone data for s/n");
                    ls.Add(lblSerial.Text);
                    ls.Add(lblLocation.Text);
                    ls.Add(string.Format("{0:F}", System.DateTime.Now));
                    csv.WriteRow(ls);
                    ls.Clear();
                    foreach (DataGridViewColumn col in dgvClone.Columns)
                    {
                        ls.Add(col.Name);
                    }
                    csv.WriteRow(ls);

                    foreach (DataGridViewRow row in dgvClone.Rows)
                    {
                        ls.Clear();
                        // The grid's empty new-row line has no value in its first cell and is left
                        // out.
                        if (row.Cells[0].Value != null)
                        {
                            foreach (DataGridViewCell cell in row.Cells)
                            {
                                ls.Add((cell.Value ?? "").ToString());
                            }
                            csv.WriteRow(ls);
                        }
                    }
                }
            }
        }

        private void btnCloneLoad_Click(object sender, EventArgs e)
        {
            OpenFileDialog sfd = new OpenFileDialog();
            sfd.CheckFileExists = true;
            sfd.DefaultExt = "csv";
            sfd.Title = "Load Clone Parameters from file";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                using (CsvFileReader csv = new CsvFileReader(sfd.FileName, EmptyLineBehavior.NoColumns))
                {
                    List<string> ls = new List<string>();
                    List<string> cols = new List<string>();

                    // The file layout matches what Save writes: a header row, the column names,
                    // then one row per register. Each value goes back to the row of the same Name.
                    if (!csv.ReadRow(ls) || !csv.ReadRow(cols))
                        return;
                    // Columns are found by header name, so their order in the file does not
                    // matter; a file without a Name or Val column makes IndexOf return -1 and the
                    // lookup throws.
                    while (csv.ReadRow(ls))
                    {
                        foreach (DataGridViewRow row in dgvClone.Rows)
                        {
                            // Every file row is checked against every grid row, so when a name
                            // repeats in the file its last value wins.
                            if (ls[cols.IndexOf("Name")].Equals(row.Cells["Name"].Value))
                            {
                                row.Cells["Val"].Value = ls[cols.IndexOf("Val")];
                            }
                        }
                    }
                    statusmessage("Clone file loaded.  Press Write to send to device...");
                }
            }
        }

        private void btnWriteMFR_Click(object sender, EventArgs e)
        {
            // Writes factory data with the timer paused; the first failure shows its text and
            // skips the remaining writes.
            tmrIcaptor.Enabled = false;

            try
            {
                mb.WriteI32(mbid, 903, int.Parse(tbSerial.Text));
                mb.WriteI16(mbid, 902, (Int16)(cbCountry.SelectedIndex));
                mb.WriteI32(mbid, 900, int.Parse(cbArticle.Text));
                // The location becomes SRL: followed by the serial and a comma, padded to 20
                // characters with NUL; e.g. serial 1234 gives SRL: 1234, followed by 10 NULs.
                mb.WriteString(mbid, 910, string.Format("SRL: {0},", int.Parse(tbSerial.Text)).PadRight(20, '\x0'), 0);
                // Register 300 receives CALPTSMAX.
                mb.WriteI16(mbid, 300, CALPTSMAX);
                lblSerial.Text = string.Format("{0}", mb.ReadI32(mbid, 903));
                lblLocation.Text = mb.ReadString(mbid, 910, 20);
            }
            catch (Exception ex)
            {
                statusmessage(ex.ToString());
            }
            tmrIcaptor.Enabled = true;
        }

        private void btnLoadRaw1_Click(object sender, EventArgs e)
        {
            LoadRawTemp(tbRaw1);
        }

        private void btnLoadRaw2_Click(object sender, EventArgs e)
        {
            LoadRawTemp(tbRaw2);
        }
        /// <summary>
        /// Writes 1 to register 144, waits a second, then takes CALPTSMAX readings of register 102
        /// a second apart, about 11 s in all, with the timer paused.
        /// </summary>
        private void LoadRawTemp(TextBox target)
        {
            statusmessage("Loading temp...");
            List<Double> ii = new List<Double>();
            tmrIcaptor.Enabled = false;
            mb.WriteI16(mbid, 144, 1);
            System.Threading.Thread.Sleep(1000);

            // it's usual to get 0's back when reading.
            for (int i = 0; i < CALPTSMAX; i++)
            {
                try
                {
                    System.Threading.Thread.Sleep(1000);
                    // Failed reads are dropped, so the average covers only the readings that
                    // arrived.
                    ii.Add(mb.ReadI32(mbid, 102));
                }
                catch
                {; }
            }

            // The mean is cut to a whole unsigned number; e.g. 1000, 1002 and 1001 give 1001. At
            // least one read must succeed, since Average throws on an empty list.
            target.Text = ((uint)(ii.Average())).ToString();
            // Register 144 is set back to 0 once the average is shown.
            mb.WriteI16(mbid, 144, 0);
            tmrIcaptor.Enabled = true;
            statusmessage("Done.");
        }

        private void btnSingleTemp_Click(object sender, EventArgs e)
        {
            float ftemp = 0;
            if (!float.TryParse(tbTemp1.Text, out ftemp))
            {
                statusmessage("Enter current temperature in degF");
                tbTemp1.Select();
                return;
            }
            tmrIcaptor.Enabled = false;

            // The temperature is sent in hundredths as a 16-bit value: 71.3 becomes 7130.
            ftemp *= 100;
            mb.WriteI16(mbid, 274, (Int16)ftemp);
            // NumberStyles.None accepts digits only, so the raw count must have no sign, spaces or
            // separators.
            mb.WriteI32(mbid, 270, Int32.Parse(tbRaw1.Text, System.Globalization.NumberStyles.None));
            mb.WriteI16(mbid, 204, 1);
            // Writes 1 to 204 and 20 to 300, then reads back the resulting m and b from 290 and
            // 294.
            mb.WriteI16(mbid, 300, 20);
            try
            {
                tbM.Text = mb.ReadFloat(mbid, 290).ToString();
                tbB.Text = mb.ReadFloat(mbid, 294).ToString();
            }
            catch (Exception)
            {
                statusmessage("Couldn't read m/b");
            }
            tmrIcaptor.Enabled = true;
        }

        /// <summary>
        /// Opens the file of the first appender whose exact type is FileAppender or
        /// RollingFileAppender with the system's default program; if there is none, File stays null
        /// and Process.Start throws.
        /// </summary>
        private void btnOpenLog_Click(object sender, EventArgs e)
        {
            string File = null;
            // Find the file appender
            foreach (log4net.Appender.IAppender appender in ((log4net.Core.ILoggerWrapper)logger).Logger.Repository.GetAppenders())
            {
                Type t = appender.GetType();
                if (t.Equals(typeof(log4net.Appender.FileAppender)) || t.Equals(typeof(log4net.Appender.RollingFileAppender)))
                {
                    File = ((log4net.Appender.FileAppender)appender).File;
                    break;
                }
            }
            System.Diagnostics.Process.Start(File);
        }

        /// <summary>
        /// components holds the timer and tooltip created with it in InitializeComponent, so
        /// disposing it releases both.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out and wires the controls. The pages tagged OEM here are the ones Form1_Load
        /// removes, button1 and button2 run DC and EC, and the page order sets the tab indexes the
        /// handlers rely on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.btnConnect = new System.Windows.Forms.Button();
            this.btnScan = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbMBid = new System.Windows.Forms.ComboBox();
            this.cbBaud = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.cbPort = new System.Windows.Forms.ComboBox();
            this.tbTabs = new System.Windows.Forms.TabControl();
            this.tbIcaptorConnect = new System.Windows.Forms.TabPage();
            this.tbT4mA = new System.Windows.Forms.TextBox();
            this.tbT20mA = new System.Windows.Forms.TextBox();
            this.tbF4mA = new System.Windows.Forms.TextBox();
            this.tbF20mA = new System.Windows.Forms.TextBox();
            this.btnSetLocation = new System.Windows.Forms.Button();
            this.btnPipeIDset = new System.Windows.Forms.Button();
            this.lblPipeIDUnits = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.tbLocation = new System.Windows.Forms.TextBox();
            this.tbPipeID = new System.Windows.Forms.TextBox();
            this.cbUnitMode = new System.Windows.Forms.ComboBox();
            this.btnGotoRef = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.btnSetAnalog = new System.Windows.Forms.Button();
            this.btnSetUnits = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lblTempUnits = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.lblFlowUnits = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.tbRefConnect = new System.Windows.Forms.TabPage();
            this.label3 = new System.Windows.Forms.Label();
            this.btnGoFlowCal = new System.Windows.Forms.Button();
            this.tbRefInfo = new System.Windows.Forms.TextBox();
            this.btnRefConnect = new System.Windows.Forms.Button();
            this.btnRefSetup = new System.Windows.Forms.Button();
            this.cbRefs = new System.Windows.Forms.ComboBox();
            this.tbOEM = new System.Windows.Forms.TabPage();
            this.btnWriteMFR = new System.Windows.Forms.Button();
            this.btnNewArticle = new System.Windows.Forms.Button();
            this.tbSerial = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.cbCountry = new System.Windows.Forms.ComboBox();
            this.label20 = new System.Windows.Forms.Label();
            this.cbArticle = new System.Windows.Forms.ComboBox();
            this.tbCal420 = new System.Windows.Forms.TabPage();
            this.lblS2 = new System.Windows.Forms.Label();
            this.lblS1 = new System.Windows.Forms.Label();
            this.lblB2 = new System.Windows.Forms.Label();
            this.lblB1 = new System.Windows.Forms.Label();
            this.lblstep = new System.Windows.Forms.Label();
            this.lblTarget = new System.Windows.Forms.Label();
            this.btnSet20 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.btnRelease = new System.Windows.Forms.Button();
            this.btnSet4 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.btnmACal = new System.Windows.Forms.Button();
            this.cbmA2 = new System.Windows.Forms.CheckBox();
            this.cbmA1 = new System.Windows.Forms.CheckBox();
            this.tbmA2src = new System.Windows.Forms.TextBox();
            this.tbmA2 = new System.Windows.Forms.TextBox();
            this.tbmA1 = new System.Windows.Forms.TextBox();
            this.tbmA1Src = new System.Windows.Forms.TextBox();
            this.tbTempCal = new System.Windows.Forms.TabPage();
            this.btnWriteTempCal = new System.Windows.Forms.Button();
            this.tbB = new System.Windows.Forms.TextBox();
            this.tbM = new System.Windows.Forms.TextBox();
            this.btnLoadRaw2 = new System.Windows.Forms.Button();
            this.btn2temp = new System.Windows.Forms.Button();
            this.btnLoadRaw1 = new System.Windows.Forms.Button();
            this.btnSingleTemp = new System.Windows.Forms.Button();
            this.tbTemp2 = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.tbRaw2 = new System.Windows.Forms.TextBox();
            this.tbRaw1 = new System.Windows.Forms.TextBox();
            this.tbTemp1 = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.tbPreFlowCal = new System.Windows.Forms.TabPage();
            this.tbCalibrate = new System.Windows.Forms.TabPage();
            this.btnLoad = new System.Windows.Forms.Button();
            this.tbProgress = new System.Windows.Forms.TextBox();
            this.btnRestart = new System.Windows.Forms.Button();
            this.btnFinish = new System.Windows.Forms.Button();
            this.btnStable = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.tbRef = new System.Windows.Forms.TextBox();
            this.rtbInstructions = new System.Windows.Forms.RichTextBox();
            this.cbFromRef = new System.Windows.Forms.CheckBox();
            this.tbStatus = new System.Windows.Forms.TabPage();
            this.tbClone = new System.Windows.Forms.TabPage();
            this.dgvClone = new System.Windows.Forms.DataGridView();
            this.Val = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnCloneSave = new System.Windows.Forms.Button();
            this.btnCloneLoad = new System.Windows.Forms.Button();
            this.btnCloneWrite = new System.Windows.Forms.Button();
            this.cbFactory = new System.Windows.Forms.CheckBox();
            this.btnCloneRead = new System.Windows.Forms.Button();
            this.cbAccurateMA = new System.Windows.Forms.CheckBox();
            this.lblFlow = new System.Windows.Forms.Label();
            this.lblFlowTag = new System.Windows.Forms.Label();
            this.lblLocation = new System.Windows.Forms.Label();
            this.lblSerial = new System.Windows.Forms.Label();
            this.gbIcaptor = new System.Windows.Forms.GroupBox();
            this.lblTempTag = new System.Windows.Forms.Label();
            this.lblTemp = new System.Windows.Forms.Label();
            this.lblstab = new System.Windows.Forms.Label();
            this.lblCur = new System.Windows.Forms.Label();
            this.lblPrev = new System.Windows.Forms.Label();
            this.lblmA = new System.Windows.Forms.Label();
            this.lblAccurateRef = new System.Windows.Forms.Label();
            this.gbRef = new System.Windows.Forms.GroupBox();
            this.refvel = new System.Windows.Forms.Label();
            this.refmodel = new System.Windows.Forms.Label();
            this.refveltag = new System.Windows.Forms.Label();
            this.tmrIcaptor = new System.Windows.Forms.Timer(this.components);
            this.toolStripSplitButton1 = new System.Windows.Forms.ToolStripSplitButton();
            this.clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.gbSettings = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnOpenLog = new System.Windows.Forms.Button();
            this.tbTabs.SuspendLayout();
            this.tbIcaptorConnect.SuspendLayout();
            this.tbRefConnect.SuspendLayout();
            this.tbOEM.SuspendLayout();
            this.tbCal420.SuspendLayout();
            this.tbTempCal.SuspendLayout();
            this.tbCalibrate.SuspendLayout();
            this.tbClone.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvClone)).BeginInit();
            this.gbIcaptor.SuspendLayout();
            this.gbRef.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.gbSettings.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(169, 44);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(81, 23);
            this.btnConnect.TabIndex = 9;
            this.btnConnect.Text = "Connect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // btnScan
            // 
            this.btnScan.Location = new System.Drawing.Point(82, 44);
            this.btnScan.Name = "btnScan";
            this.btnScan.Size = new System.Drawing.Size(81, 23);
            this.btnScan.TabIndex = 10;
            this.btnScan.Text = "Discover";
            this.btnScan.UseVisualStyleBackColor = true;
            this.btnScan.Click += new System.EventHandler(this.btnScan_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Serial Port";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(82, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Baud Rate";
            // 
            // cbMBid
            // 
            this.cbMBid.DropDownHeight = 212;
            this.cbMBid.FormattingEnabled = true;
            this.cbMBid.IntegralHeight = false;
            this.cbMBid.Items.AddRange(new object[] {
            "42"});
            this.cbMBid.Location = new System.Drawing.Point(163, 21);
            this.cbMBid.Name = "cbMBid";
            this.cbMBid.Size = new System.Drawing.Size(123, 21);
            this.cbMBid.TabIndex = 6;
            this.cbMBid.Text = "42 - Default i-captor";
            // 
            // cbBaud
            // 
            this.cbBaud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBaud.FormattingEnabled = true;
            this.cbBaud.Items.AddRange(new object[] {
            "115200",
            "57600",
            "38400",
            "19200",
            "9600",
            "4800",
            "1200"});
            this.cbBaud.Location = new System.Drawing.Point(85, 21);
            this.cbBaud.Name = "cbBaud";
            this.cbBaud.Size = new System.Drawing.Size(69, 21);
            this.cbBaud.TabIndex = 7;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(160, 5);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(59, 13);
            this.label13.TabIndex = 5;
            this.label13.Text = "Modbus ID";
            // 
            // cbPort
            // 
            this.cbPort.FormattingEnabled = true;
            this.cbPort.Items.AddRange(new object[] {
            "COM1",
            "COM6"});
            this.cbPort.Location = new System.Drawing.Point(7, 21);
            this.cbPort.Name = "cbPort";
            this.cbPort.Size = new System.Drawing.Size(69, 21);
            this.cbPort.TabIndex = 8;
            this.cbPort.Text = "Com1";
            // 
            // tbTabs
            // 
            this.tbTabs.Controls.Add(this.tbIcaptorConnect);
            this.tbTabs.Controls.Add(this.tbRefConnect);
            this.tbTabs.Controls.Add(this.tbOEM);
            this.tbTabs.Controls.Add(this.tbCal420);
            this.tbTabs.Controls.Add(this.tbTempCal);
            this.tbTabs.Controls.Add(this.tbPreFlowCal);
            this.tbTabs.Controls.Add(this.tbCalibrate);
            this.tbTabs.Controls.Add(this.tbStatus);
            this.tbTabs.Controls.Add(this.tbClone);
            this.tbTabs.Location = new System.Drawing.Point(12, 12);
            this.tbTabs.Name = "tbTabs";
            this.tbTabs.SelectedIndex = 0;
            this.tbTabs.Size = new System.Drawing.Size(472, 264);
            this.tbTabs.TabIndex = 11;
            this.tbTabs.Tag = "";
            this.tbTabs.SelectedIndexChanged += new System.EventHandler(this.tbTabs_SelectedIndexChanged);
            // 
            // tbIcaptorConnect
            // 
            this.tbIcaptorConnect.Controls.Add(this.gbSettings);
            this.tbIcaptorConnect.Controls.Add(this.cbBaud);
            this.tbIcaptorConnect.Controls.Add(this.cbPort);
            this.tbIcaptorConnect.Controls.Add(this.btnScan);
            this.tbIcaptorConnect.Controls.Add(this.label13);
            this.tbIcaptorConnect.Controls.Add(this.label1);
            this.tbIcaptorConnect.Controls.Add(this.cbMBid);
            this.tbIcaptorConnect.Controls.Add(this.label2);
            this.tbIcaptorConnect.Controls.Add(this.btnConnect);
            this.tbIcaptorConnect.Location = new System.Drawing.Point(4, 22);
            this.tbIcaptorConnect.Name = "tbIcaptorConnect";
            this.tbIcaptorConnect.Padding = new System.Windows.Forms.Padding(3);
            this.tbIcaptorConnect.Size = new System.Drawing.Size(464, 238);
            this.tbIcaptorConnect.TabIndex = 0;
            this.tbIcaptorConnect.Text = "i-captor connection";
            this.tbIcaptorConnect.UseVisualStyleBackColor = true;
            // 
            // tbT4mA
            // 
            this.tbT4mA.Location = new System.Drawing.Point(65, 72);
            this.tbT4mA.Name = "tbT4mA";
            this.tbT4mA.Size = new System.Drawing.Size(41, 20);
            this.tbT4mA.TabIndex = 21;
            this.tbT4mA.Text = "0.0";
            this.tbT4mA.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tbT20mA
            // 
            this.tbT20mA.Location = new System.Drawing.Point(65, 46);
            this.tbT20mA.Name = "tbT20mA";
            this.tbT20mA.Size = new System.Drawing.Size(41, 20);
            this.tbT20mA.TabIndex = 21;
            this.tbT20mA.Text = "3.0";
            this.tbT20mA.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tbF4mA
            // 
            this.tbF4mA.Location = new System.Drawing.Point(15, 72);
            this.tbF4mA.Name = "tbF4mA";
            this.tbF4mA.Size = new System.Drawing.Size(41, 20);
            this.tbF4mA.TabIndex = 21;
            this.tbF4mA.Text = "0.0";
            this.tbF4mA.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tbF20mA
            // 
            this.tbF20mA.Location = new System.Drawing.Point(15, 46);
            this.tbF20mA.Name = "tbF20mA";
            this.tbF20mA.Size = new System.Drawing.Size(41, 20);
            this.tbF20mA.TabIndex = 21;
            this.tbF20mA.Text = "3.0";
            this.tbF20mA.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnSetLocation
            // 
            this.btnSetLocation.Location = new System.Drawing.Point(189, 39);
            this.btnSetLocation.Name = "btnSetLocation";
            this.btnSetLocation.Size = new System.Drawing.Size(41, 23);
            this.btnSetLocation.TabIndex = 19;
            this.btnSetLocation.Text = "Set";
            this.btnSetLocation.UseVisualStyleBackColor = true;
            this.btnSetLocation.Click += new System.EventHandler(this.btnLocationset_Click);
            // 
            // btnPipeIDset
            // 
            this.btnPipeIDset.Location = new System.Drawing.Point(189, 94);
            this.btnPipeIDset.Name = "btnPipeIDset";
            this.btnPipeIDset.Size = new System.Drawing.Size(41, 23);
            this.btnPipeIDset.TabIndex = 19;
            this.btnPipeIDset.Text = "Set";
            this.btnPipeIDset.UseVisualStyleBackColor = true;
            this.btnPipeIDset.Click += new System.EventHandler(this.btnPipeIDset_Click);
            // 
            // lblPipeIDUnits
            // 
            this.lblPipeIDUnits.AutoSize = true;
            this.lblPipeIDUnits.Location = new System.Drawing.Point(159, 99);
            this.lblPipeIDUnits.Name = "lblPipeIDUnits";
            this.lblPipeIDUnits.Size = new System.Drawing.Size(15, 13);
            this.lblPipeIDUnits.TabIndex = 17;
            this.lblPipeIDUnits.Text = "in";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 55);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(48, 13);
            this.label4.TabIndex = 18;
            this.label4.Text = "Location";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(52, 99);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(42, 13);
            this.label11.TabIndex = 18;
            this.label11.Text = "Pipe ID";
            // 
            // tbLocation
            // 
            this.tbLocation.Location = new System.Drawing.Point(49, 41);
            this.tbLocation.Name = "tbLocation";
            this.tbLocation.Size = new System.Drawing.Size(134, 20);
            this.tbLocation.TabIndex = 20;
            // 
            // tbPipeID
            // 
            this.tbPipeID.Location = new System.Drawing.Point(100, 96);
            this.tbPipeID.Name = "tbPipeID";
            this.tbPipeID.Size = new System.Drawing.Size(53, 20);
            this.tbPipeID.TabIndex = 20;
            this.tbPipeID.Text = "0";
            this.tbPipeID.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cbUnitMode
            // 
            this.cbUnitMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUnitMode.FormattingEnabled = true;
            this.cbUnitMode.Items.AddRange(new object[] {
            "0 - Custom",
            "1 - C m/s, lpm, liters",
            "2 - F ft/s, gpm,  gals"});
            this.cbUnitMode.Location = new System.Drawing.Point(49, 67);
            this.cbUnitMode.Name = "cbUnitMode";
            this.cbUnitMode.Size = new System.Drawing.Size(134, 21);
            this.cbUnitMode.TabIndex = 16;
            // 
            // btnGotoRef
            // 
            this.btnGotoRef.Location = new System.Drawing.Point(383, 133);
            this.btnGotoRef.Name = "btnGotoRef";
            this.btnGotoRef.Size = new System.Drawing.Size(75, 23);
            this.btnGotoRef.TabIndex = 15;
            this.btnGotoRef.Text = "Next...";
            this.btnGotoRef.UseVisualStyleBackColor = true;
            this.btnGotoRef.Click += new System.EventHandler(this.btnGotoRef_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 72);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(31, 13);
            this.label6.TabIndex = 14;
            this.label6.Text = "Units";
            // 
            // btnSetAnalog
            // 
            this.btnSetAnalog.Location = new System.Drawing.Point(15, 97);
            this.btnSetAnalog.Name = "btnSetAnalog";
            this.btnSetAnalog.Size = new System.Drawing.Size(91, 20);
            this.btnSetAnalog.TabIndex = 12;
            this.btnSetAnalog.Text = "Set";
            this.btnSetAnalog.UseVisualStyleBackColor = true;
            this.btnSetAnalog.Click += new System.EventHandler(this.btnSetAnalog_Click);
            // 
            // btnSetUnits
            // 
            this.btnSetUnits.Location = new System.Drawing.Point(189, 68);
            this.btnSetUnits.Name = "btnSetUnits";
            this.btnSetUnits.Size = new System.Drawing.Size(41, 20);
            this.btnSetUnits.TabIndex = 12;
            this.btnSetUnits.Text = "Set";
            this.btnSetUnits.UseVisualStyleBackColor = true;
            this.btnSetUnits.Click += new System.EventHandler(this.btnSetUnits_Click);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(112, 49);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(63, 13);
            this.label10.TabIndex = 3;
            this.label10.Text = "Max (20mA)";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(112, 75);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(54, 13);
            this.label8.TabIndex = 3;
            this.label8.Text = "Min (4mA)";
            // 
            // lblTempUnits
            // 
            this.lblTempUnits.AutoSize = true;
            this.lblTempUnits.Location = new System.Drawing.Point(78, 30);
            this.lblTempUnits.Name = "lblTempUnits";
            this.lblTempUnits.Size = new System.Drawing.Size(14, 13);
            this.lblTempUnits.TabIndex = 3;
            this.lblTempUnits.Text = "C";
            this.lblTempUnits.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(68, 18);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(34, 13);
            this.label9.TabIndex = 3;
            this.label9.Text = "Temp";
            // 
            // lblFlowUnits
            // 
            this.lblFlowUnits.AutoSize = true;
            this.lblFlowUnits.Location = new System.Drawing.Point(21, 30);
            this.lblFlowUnits.Name = "lblFlowUnits";
            this.lblFlowUnits.Size = new System.Drawing.Size(25, 13);
            this.lblFlowUnits.TabIndex = 3;
            this.lblFlowUnits.Text = "m/s";
            this.lblFlowUnits.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(21, 18);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(29, 13);
            this.label7.TabIndex = 3;
            this.label7.Text = "Flow";
            // 
            // tbRefConnect
            // 
            this.tbRefConnect.Controls.Add(this.label3);
            this.tbRefConnect.Controls.Add(this.btnGoFlowCal);
            this.tbRefConnect.Controls.Add(this.tbRefInfo);
            this.tbRefConnect.Controls.Add(this.btnRefConnect);
            this.tbRefConnect.Controls.Add(this.btnRefSetup);
            this.tbRefConnect.Controls.Add(this.cbRefs);
            this.tbRefConnect.Location = new System.Drawing.Point(4, 22);
            this.tbRefConnect.Name = "tbRefConnect";
            this.tbRefConnect.Padding = new System.Windows.Forms.Padding(3);
            this.tbRefConnect.Size = new System.Drawing.Size(464, 238);
            this.tbRefConnect.TabIndex = 1;
            this.tbRefConnect.Text = "Reference Connecton";
            this.tbRefConnect.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(141, 13);
            this.label3.TabIndex = 19;
            this.label3.Text = "Automated Reference Meter";
            // 
            // btnGoFlowCal
            // 
            this.btnGoFlowCal.Location = new System.Drawing.Point(375, 183);
            this.btnGoFlowCal.Name = "btnGoFlowCal";
            this.btnGoFlowCal.Size = new System.Drawing.Size(75, 23);
            this.btnGoFlowCal.TabIndex = 18;
            this.btnGoFlowCal.Text = "Next...";
            this.btnGoFlowCal.UseVisualStyleBackColor = true;
            this.btnGoFlowCal.Click += new System.EventHandler(this.btnGoFlowCal_Click);
            // 
            // tbRefInfo
            // 
            this.tbRefInfo.Location = new System.Drawing.Point(6, 102);
            this.tbRefInfo.Multiline = true;
            this.tbRefInfo.Name = "tbRefInfo";
            this.tbRefInfo.Size = new System.Drawing.Size(134, 81);
            this.tbRefInfo.TabIndex = 12;
            this.tbRefInfo.Text = "[Port]COM6\r\n[Baud]9600\r\n[Units]m/s";
            // 
            // btnRefConnect
            // 
            this.btnRefConnect.Location = new System.Drawing.Point(157, 52);
            this.btnRefConnect.Name = "btnRefConnect";
            this.btnRefConnect.Size = new System.Drawing.Size(80, 21);
            this.btnRefConnect.TabIndex = 11;
            this.btnRefConnect.Text = "Connect";
            this.btnRefConnect.UseVisualStyleBackColor = true;
            this.btnRefConnect.Click += new System.EventHandler(this.btnRefConnect_Click);
            // 
            // btnRefSetup
            // 
            this.btnRefSetup.Location = new System.Drawing.Point(157, 25);
            this.btnRefSetup.Name = "btnRefSetup";
            this.btnRefSetup.Size = new System.Drawing.Size(80, 21);
            this.btnRefSetup.TabIndex = 11;
            this.btnRefSetup.Text = "Set up...";
            this.btnRefSetup.UseVisualStyleBackColor = true;
            this.btnRefSetup.Click += new System.EventHandler(this.btnRefSetup_Click);
            // 
            // cbRefs
            // 
            this.cbRefs.FormattingEnabled = true;
            this.cbRefs.Items.AddRange(new object[] {
            "[Manual]",
            "TDS-100H",
            "LabJack 4-20mA"});
            this.cbRefs.Location = new System.Drawing.Point(6, 26);
            this.cbRefs.Name = "cbRefs";
            this.cbRefs.Size = new System.Drawing.Size(134, 21);
            this.cbRefs.TabIndex = 10;
            this.cbRefs.Text = "[Manual]";
            // 
            // tbOEM
            // 
            this.tbOEM.Controls.Add(this.btnWriteMFR);
            this.tbOEM.Controls.Add(this.btnNewArticle);
            this.tbOEM.Controls.Add(this.tbSerial);
            this.tbOEM.Controls.Add(this.label22);
            this.tbOEM.Controls.Add(this.label21);
            this.tbOEM.Controls.Add(this.cbCountry);
            this.tbOEM.Controls.Add(this.label20);
            this.tbOEM.Controls.Add(this.cbArticle);
            this.tbOEM.Location = new System.Drawing.Point(4, 22);
            this.tbOEM.Name = "tbOEM";
            this.tbOEM.Size = new System.Drawing.Size(464, 238);
            this.tbOEM.TabIndex = 4;
            this.tbOEM.Tag = "OEM";
            this.tbOEM.Text = "OEM";
            this.tbOEM.UseVisualStyleBackColor = true;
            // 
            // btnWriteMFR
            // 
            this.btnWriteMFR.Location = new System.Drawing.Point(180, 52);
            this.btnWriteMFR.Name = "btnWriteMFR";
            this.btnWriteMFR.Size = new System.Drawing.Size(75, 23);
            this.btnWriteMFR.TabIndex = 12;
            this.btnWriteMFR.Text = "WriteMFR";
            this.btnWriteMFR.UseVisualStyleBackColor = true;
            this.btnWriteMFR.Click += new System.EventHandler(this.btnWriteMFR_Click);
            // 
            // btnNewArticle
            // 
            this.btnNewArticle.Location = new System.Drawing.Point(181, 8);
            this.btnNewArticle.Name = "btnNewArticle";
            this.btnNewArticle.Size = new System.Drawing.Size(75, 23);
            this.btnNewArticle.TabIndex = 11;
            this.btnNewArticle.Text = "new...";
            this.btnNewArticle.UseVisualStyleBackColor = true;
            // 
            // tbSerial
            // 
            this.tbSerial.Location = new System.Drawing.Point(54, 57);
            this.tbSerial.Name = "tbSerial";
            this.tbSerial.Size = new System.Drawing.Size(121, 20);
            this.tbSerial.TabIndex = 10;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(7, 57);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(33, 13);
            this.label22.TabIndex = 7;
            this.label22.Text = "Serial";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(7, 34);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(34, 13);
            this.label21.TabIndex = 8;
            this.label21.Text = "Origin";
            // 
            // cbCountry
            // 
            this.cbCountry.FormattingEnabled = true;
            this.cbCountry.Items.AddRange(new object[] {
            ".DE",
            ".US",
            ".IE"});
            this.cbCountry.Location = new System.Drawing.Point(54, 31);
            this.cbCountry.Name = "cbCountry";
            this.cbCountry.Size = new System.Drawing.Size(121, 21);
            this.cbCountry.TabIndex = 5;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(7, 11);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(46, 13);
            this.label20.TabIndex = 9;
            this.label20.Text = "Article #";
            // 
            // cbArticle
            // 
            this.cbArticle.FormattingEnabled = true;
            this.cbArticle.Location = new System.Drawing.Point(54, 8);
            this.cbArticle.Name = "cbArticle";
            this.cbArticle.Size = new System.Drawing.Size(121, 21);
            this.cbArticle.TabIndex = 6;
            // 
            // tbCal420
            // 
            this.tbCal420.Controls.Add(this.lblS2);
            this.tbCal420.Controls.Add(this.lblS1);
            this.tbCal420.Controls.Add(this.lblB2);
            this.tbCal420.Controls.Add(this.lblB1);
            this.tbCal420.Controls.Add(this.lblstep);
            this.tbCal420.Controls.Add(this.lblTarget);
            this.tbCal420.Controls.Add(this.btnSet20);
            this.tbCal420.Controls.Add(this.button2);
            this.tbCal420.Controls.Add(this.btnRelease);
            this.tbCal420.Controls.Add(this.btnSet4);
            this.tbCal420.Controls.Add(this.button1);
            this.tbCal420.Controls.Add(this.btnmACal);
            this.tbCal420.Controls.Add(this.cbmA2);
            this.tbCal420.Controls.Add(this.cbmA1);
            this.tbCal420.Controls.Add(this.tbmA2src);
            this.tbCal420.Controls.Add(this.tbmA2);
            this.tbCal420.Controls.Add(this.tbmA1);
            this.tbCal420.Controls.Add(this.tbmA1Src);
            this.tbCal420.Location = new System.Drawing.Point(4, 22);
            this.tbCal420.Name = "tbCal420";
            this.tbCal420.Size = new System.Drawing.Size(456, 238);
            this.tbCal420.TabIndex = 3;
            this.tbCal420.Tag = "OEM";
            this.tbCal420.Text = "4-20mA Calibration";
            this.tbCal420.UseVisualStyleBackColor = true;
            // 
            // lblS2
            // 
            this.lblS2.AutoSize = true;
            this.lblS2.Location = new System.Drawing.Point(359, 45);
            this.lblS2.Name = "lblS2";
            this.lblS2.Size = new System.Drawing.Size(19, 13);
            this.lblS2.TabIndex = 3;
            this.lblS2.Text = "----";
            // 
            // lblS1
            // 
            this.lblS1.AutoSize = true;
            this.lblS1.Location = new System.Drawing.Point(359, 19);
            this.lblS1.Name = "lblS1";
            this.lblS1.Size = new System.Drawing.Size(19, 13);
            this.lblS1.TabIndex = 3;
            this.lblS1.Text = "----";
            // 
            // lblB2
            // 
            this.lblB2.AutoSize = true;
            this.lblB2.Location = new System.Drawing.Point(283, 45);
            this.lblB2.Name = "lblB2";
            this.lblB2.Size = new System.Drawing.Size(19, 13);
            this.lblB2.TabIndex = 3;
            this.lblB2.Text = "----";
            // 
            // lblB1
            // 
            this.lblB1.AutoSize = true;
            this.lblB1.Location = new System.Drawing.Point(283, 19);
            this.lblB1.Name = "lblB1";
            this.lblB1.Size = new System.Drawing.Size(19, 13);
            this.lblB1.TabIndex = 3;
            this.lblB1.Text = "----";
            // 
            // lblstep
            // 
            this.lblstep.AutoSize = true;
            this.lblstep.Location = new System.Drawing.Point(318, 72);
            this.lblstep.Name = "lblstep";
            this.lblstep.Size = new System.Drawing.Size(19, 13);
            this.lblstep.TabIndex = 3;
            this.lblstep.Text = "----";
            // 
            // lblTarget
            // 
            this.lblTarget.AutoSize = true;
            this.lblTarget.Location = new System.Drawing.Point(230, 29);
            this.lblTarget.Name = "lblTarget";
            this.lblTarget.Size = new System.Drawing.Size(19, 13);
            this.lblTarget.TabIndex = 3;
            this.lblTarget.Text = "----";
            // 
            // btnSet20
            // 
            this.btnSet20.Location = new System.Drawing.Point(167, 118);
            this.btnSet20.Name = "btnSet20";
            this.btnSet20.Size = new System.Drawing.Size(61, 34);
            this.btnSet20.TabIndex = 2;
            this.btnSet20.Text = "Set20";
            this.btnSet20.UseVisualStyleBackColor = true;
            this.btnSet20.Click += new System.EventHandler(this.btnSet20_clicked);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(167, 72);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(61, 34);
            this.button2.TabIndex = 2;
            this.button2.Text = "EC";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.EC);
            // 
            // btnRelease
            // 
            this.btnRelease.Location = new System.Drawing.Point(234, 118);
            this.btnRelease.Name = "btnRelease";
            this.btnRelease.Size = new System.Drawing.Size(61, 34);
            this.btnRelease.TabIndex = 2;
            this.btnRelease.Text = "Release";
            this.btnRelease.UseVisualStyleBackColor = true;
            this.btnRelease.Click += new System.EventHandler(this.btn_ReleaseClicked);
            // 
            // btnSet4
            // 
            this.btnSet4.Location = new System.Drawing.Point(100, 118);
            this.btnSet4.Name = "btnSet4";
            this.btnSet4.Size = new System.Drawing.Size(61, 34);
            this.btnSet4.TabIndex = 2;
            this.btnSet4.Text = "Set4";
            this.btnSet4.UseVisualStyleBackColor = true;
            this.btnSet4.Click += new System.EventHandler(this.btnSet4_Clicked);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(100, 72);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(61, 34);
            this.button1.TabIndex = 2;
            this.button1.Text = "DC";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.DC);
            // 
            // btnmACal
            // 
            this.btnmACal.Location = new System.Drawing.Point(14, 72);
            this.btnmACal.Name = "btnmACal";
            this.btnmACal.Size = new System.Drawing.Size(61, 34);
            this.btnmACal.TabIndex = 2;
            this.btnmACal.Text = "Go.";
            this.btnmACal.UseVisualStyleBackColor = true;
            this.btnmACal.Click += new System.EventHandler(this.btnmACal_Click);
            // 
            // cbmA2
            // 
            this.cbmA2.AutoSize = true;
            this.cbmA2.Checked = true;
            this.cbmA2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbmA2.Location = new System.Drawing.Point(100, 41);
            this.cbmA2.Name = "cbmA2";
            this.cbmA2.Size = new System.Drawing.Size(38, 17);
            this.cbmA2.TabIndex = 1;
            this.cbmA2.Text = ">>";
            this.cbmA2.UseVisualStyleBackColor = true;
            // 
            // cbmA1
            // 
            this.cbmA1.AutoSize = true;
            this.cbmA1.Checked = true;
            this.cbmA1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbmA1.Location = new System.Drawing.Point(100, 18);
            this.cbmA1.Name = "cbmA1";
            this.cbmA1.Size = new System.Drawing.Size(38, 17);
            this.cbmA1.TabIndex = 1;
            this.cbmA1.Text = ">>";
            this.cbmA1.UseVisualStyleBackColor = true;
            // 
            // tbmA2src
            // 
            this.tbmA2src.Location = new System.Drawing.Point(14, 39);
            this.tbmA2src.Name = "tbmA2src";
            this.tbmA2src.Size = new System.Drawing.Size(80, 20);
            this.tbmA2src.TabIndex = 0;
            this.tbmA2src.Text = "cmd /c lj4-20 3 0";
            // 
            // tbmA2
            // 
            this.tbmA2.AccessibleName = "mA2";
            this.tbmA2.Location = new System.Drawing.Point(144, 39);
            this.tbmA2.Name = "tbmA2";
            this.tbmA2.Size = new System.Drawing.Size(80, 20);
            this.tbmA2.TabIndex = 0;
            this.tbmA2.Tag = "";
            // 
            // tbmA1
            // 
            this.tbmA1.AccessibleName = "mA1";
            this.tbmA1.Location = new System.Drawing.Point(144, 16);
            this.tbmA1.Name = "tbmA1";
            this.tbmA1.Size = new System.Drawing.Size(80, 20);
            this.tbmA1.TabIndex = 0;
            this.tbmA1.Text = "22";
            // 
            // tbmA1Src
            // 
            this.tbmA1Src.Location = new System.Drawing.Point(14, 16);
            this.tbmA1Src.Name = "tbmA1Src";
            this.tbmA1Src.Size = new System.Drawing.Size(80, 20);
            this.tbmA1Src.TabIndex = 0;
            this.tbmA1Src.Text = "cmd /c lj4-20 2 0";
            // 
            // tbTempCal
            // 
            this.tbTempCal.Controls.Add(this.btnWriteTempCal);
            this.tbTempCal.Controls.Add(this.tbB);
            this.tbTempCal.Controls.Add(this.tbM);
            this.tbTempCal.Controls.Add(this.btnLoadRaw2);
            this.tbTempCal.Controls.Add(this.btn2temp);
            this.tbTempCal.Controls.Add(this.btnLoadRaw1);
            this.tbTempCal.Controls.Add(this.btnSingleTemp);
            this.tbTempCal.Controls.Add(this.tbTemp2);
            this.tbTempCal.Controls.Add(this.label24);
            this.tbTempCal.Controls.Add(this.tbRaw2);
            this.tbTempCal.Controls.Add(this.tbRaw1);
            this.tbTempCal.Controls.Add(this.tbTemp1);
            this.tbTempCal.Controls.Add(this.label23);
            this.tbTempCal.Location = new System.Drawing.Point(4, 22);
            this.tbTempCal.Name = "tbTempCal";
            this.tbTempCal.Size = new System.Drawing.Size(456, 238);
            this.tbTempCal.TabIndex = 6;
            this.tbTempCal.Tag = "OEM";
            this.tbTempCal.Text = "Temp Cal";
            this.tbTempCal.UseVisualStyleBackColor = true;
            // 
            // btnWriteTempCal
            // 
            this.btnWriteTempCal.Location = new System.Drawing.Point(132, 105);
            this.btnWriteTempCal.Name = "btnWriteTempCal";
            this.btnWriteTempCal.Size = new System.Drawing.Size(68, 21);
            this.btnWriteTempCal.TabIndex = 16;
            this.btnWriteTempCal.Text = "Write";
            this.btnWriteTempCal.UseVisualStyleBackColor = true;
            // 
            // tbB
            // 
            this.tbB.Location = new System.Drawing.Point(36, 114);
            this.tbB.Name = "tbB";
            this.tbB.Size = new System.Drawing.Size(90, 20);
            this.tbB.TabIndex = 14;
            // 
            // tbM
            // 
            this.tbM.Location = new System.Drawing.Point(36, 91);
            this.tbM.Name = "tbM";
            this.tbM.Size = new System.Drawing.Size(90, 20);
            this.tbM.TabIndex = 15;
            // 
            // btnLoadRaw2
            // 
            this.btnLoadRaw2.Location = new System.Drawing.Point(105, 44);
            this.btnLoadRaw2.Name = "btnLoadRaw2";
            this.btnLoadRaw2.Size = new System.Drawing.Size(75, 23);
            this.btnLoadRaw2.TabIndex = 10;
            this.btnLoadRaw2.Text = "Load>";
            this.btnLoadRaw2.UseVisualStyleBackColor = true;
            this.btnLoadRaw2.Click += new System.EventHandler(this.btnLoadRaw2_Click);
            // 
            // btn2temp
            // 
            this.btn2temp.Location = new System.Drawing.Point(312, 40);
            this.btn2temp.Name = "btn2temp";
            this.btn2temp.Size = new System.Drawing.Size(75, 23);
            this.btn2temp.TabIndex = 11;
            this.btn2temp.Text = "2 Point Cal";
            this.btn2temp.UseVisualStyleBackColor = true;
            // 
            // btnLoadRaw1
            // 
            this.btnLoadRaw1.Location = new System.Drawing.Point(105, 19);
            this.btnLoadRaw1.Name = "btnLoadRaw1";
            this.btnLoadRaw1.Size = new System.Drawing.Size(75, 23);
            this.btnLoadRaw1.TabIndex = 12;
            this.btnLoadRaw1.Text = "Load>";
            this.btnLoadRaw1.UseVisualStyleBackColor = true;
            this.btnLoadRaw1.Click += new System.EventHandler(this.btnLoadRaw1_Click);
            // 
            // btnSingleTemp
            // 
            this.btnSingleTemp.Location = new System.Drawing.Point(312, 19);
            this.btnSingleTemp.Name = "btnSingleTemp";
            this.btnSingleTemp.Size = new System.Drawing.Size(75, 23);
            this.btnSingleTemp.TabIndex = 13;
            this.btnSingleTemp.Text = "SinglePtCal";
            this.btnSingleTemp.UseVisualStyleBackColor = true;
            this.btnSingleTemp.Click += new System.EventHandler(this.btnSingleTemp_Click);
            // 
            // tbTemp2
            // 
            this.tbTemp2.Location = new System.Drawing.Point(59, 49);
            this.tbTemp2.Name = "tbTemp2";
            this.tbTemp2.Size = new System.Drawing.Size(40, 20);
            this.tbTemp2.TabIndex = 6;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(12, 49);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(20, 13);
            this.label24.TabIndex = 4;
            this.label24.Text = "T2";
            // 
            // tbRaw2
            // 
            this.tbRaw2.Location = new System.Drawing.Point(185, 44);
            this.tbRaw2.Name = "tbRaw2";
            this.tbRaw2.Size = new System.Drawing.Size(121, 20);
            this.tbRaw2.TabIndex = 7;
            // 
            // tbRaw1
            // 
            this.tbRaw1.Location = new System.Drawing.Point(185, 21);
            this.tbRaw1.Name = "tbRaw1";
            this.tbRaw1.Size = new System.Drawing.Size(121, 20);
            this.tbRaw1.TabIndex = 8;
            // 
            // tbTemp1
            // 
            this.tbTemp1.Location = new System.Drawing.Point(59, 24);
            this.tbTemp1.Name = "tbTemp1";
            this.tbTemp1.Size = new System.Drawing.Size(40, 20);
            this.tbTemp1.TabIndex = 9;
            this.tbTemp1.Text = "71.3";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(12, 24);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(20, 13);
            this.label23.TabIndex = 5;
            this.label23.Text = "T1";
            // 
            // tbPreFlowCal
            // 
            this.tbPreFlowCal.Location = new System.Drawing.Point(4, 22);
            this.tbPreFlowCal.Name = "tbPreFlowCal";
            this.tbPreFlowCal.Size = new System.Drawing.Size(456, 238);
            this.tbPreFlowCal.TabIndex = 7;
            this.tbPreFlowCal.Tag = "OEM";
            this.tbPreFlowCal.Text = "Pre-Flow-Cal";
            this.tbPreFlowCal.UseVisualStyleBackColor = true;
            // 
            // tbCalibrate
            // 
            this.tbCalibrate.Controls.Add(this.btnLoad);
            this.tbCalibrate.Controls.Add(this.tbProgress);
            this.tbCalibrate.Controls.Add(this.btnRestart);
            this.tbCalibrate.Controls.Add(this.btnFinish);
            this.tbCalibrate.Controls.Add(this.btnStable);
            this.tbCalibrate.Controls.Add(this.label5);
            this.tbCalibrate.Controls.Add(this.tbRef);
            this.tbCalibrate.Controls.Add(this.rtbInstructions);
            this.tbCalibrate.Controls.Add(this.cbFromRef);
            this.tbCalibrate.Location = new System.Drawing.Point(4, 22);
            this.tbCalibrate.Name = "tbCalibrate";
            this.tbCalibrate.Size = new System.Drawing.Size(456, 238);
            this.tbCalibrate.TabIndex = 2;
            this.tbCalibrate.Text = "Flow Calibration";
            this.tbCalibrate.UseVisualStyleBackColor = true;
            // 
            // btnLoad
            // 
            this.btnLoad.Location = new System.Drawing.Point(378, 150);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(75, 23);
            this.btnLoad.TabIndex = 17;
            this.btnLoad.Text = "Load...";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // tbProgress
            // 
            this.tbProgress.Location = new System.Drawing.Point(84, 181);
            this.tbProgress.Name = "tbProgress";
            this.tbProgress.Size = new System.Drawing.Size(288, 20);
            this.tbProgress.TabIndex = 16;
            this.tbProgress.Text = "Calibration point 4/9";
            this.tbProgress.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btnRestart
            // 
            this.btnRestart.Location = new System.Drawing.Point(3, 179);
            this.btnRestart.Name = "btnRestart";
            this.btnRestart.Size = new System.Drawing.Size(75, 23);
            this.btnRestart.TabIndex = 15;
            this.btnRestart.Text = "Restart";
            this.btnRestart.UseVisualStyleBackColor = true;
            this.btnRestart.Click += new System.EventHandler(this.btnRestart_Click);
            // 
            // btnFinish
            // 
            this.btnFinish.Location = new System.Drawing.Point(378, 179);
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Size = new System.Drawing.Size(75, 23);
            this.btnFinish.TabIndex = 14;
            this.btnFinish.Text = "Finish...";
            this.btnFinish.UseVisualStyleBackColor = true;
            this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
            // 
            // btnStable
            // 
            this.btnStable.Location = new System.Drawing.Point(227, 83);
            this.btnStable.Name = "btnStable";
            this.btnStable.Size = new System.Drawing.Size(96, 20);
            this.btnStable.TabIndex = 13;
            this.btnStable.Text = "Use This Point";
            this.btnStable.UseVisualStyleBackColor = true;
            this.btnStable.Click += new System.EventHandler(this.btnStable_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(17, 87);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(66, 13);
            this.label5.TabIndex = 3;
            this.label5.Text = "Current Flow";
            // 
            // tbRef
            // 
            this.tbRef.Location = new System.Drawing.Point(89, 84);
            this.tbRef.Name = "tbRef";
            this.tbRef.Size = new System.Drawing.Size(57, 20);
            this.tbRef.TabIndex = 2;
            this.tbRef.Text = "4.3123";
            this.tbRef.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // rtbInstructions
            // 
            this.rtbInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtbInstructions.Location = new System.Drawing.Point(3, 3);
            this.rtbInstructions.Name = "rtbInstructions";
            this.rtbInstructions.Size = new System.Drawing.Size(450, 68);
            this.rtbInstructions.TabIndex = 1;
            this.rtbInstructions.Text = "Flow Maximum...";
            // 
            // cbFromRef
            // 
            this.cbFromRef.AutoSize = true;
            this.cbFromRef.Checked = true;
            this.cbFromRef.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbFromRef.Location = new System.Drawing.Point(152, 86);
            this.cbFromRef.Name = "cbFromRef";
            this.cbFromRef.Size = new System.Drawing.Size(69, 17);
            this.cbFromRef.TabIndex = 0;
            this.cbFromRef.Text = "From Ref";
            this.cbFromRef.UseVisualStyleBackColor = true;
            // 
            // tbStatus
            // 
            this.tbStatus.Location = new System.Drawing.Point(4, 22);
            this.tbStatus.Name = "tbStatus";
            this.tbStatus.Size = new System.Drawing.Size(456, 238);
            this.tbStatus.TabIndex = 5;
            this.tbStatus.Tag = "OEM";
            this.tbStatus.Text = "Status";
            this.tbStatus.UseVisualStyleBackColor = true;
            // 
            // tbClone
            // 
            this.tbClone.Controls.Add(this.dgvClone);
            this.tbClone.Controls.Add(this.btnCloneSave);
            this.tbClone.Controls.Add(this.btnCloneLoad);
            this.tbClone.Controls.Add(this.btnCloneWrite);
            this.tbClone.Controls.Add(this.cbFactory);
            this.tbClone.Controls.Add(this.btnCloneRead);
            this.tbClone.Location = new System.Drawing.Point(4, 22);
            this.tbClone.Name = "tbClone";
            this.tbClone.Size = new System.Drawing.Size(456, 238);
            this.tbClone.TabIndex = 8;
            this.tbClone.Text = "Clone";
            this.tbClone.UseVisualStyleBackColor = true;
            // 
            // dgvClone
            // 
            this.dgvClone.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvClone.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Val});
            this.dgvClone.Location = new System.Drawing.Point(203, 12);
            this.dgvClone.Name = "dgvClone";
            this.dgvClone.Size = new System.Drawing.Size(240, 223);
            this.dgvClone.TabIndex = 4;
            // 
            // Val
            // 
            this.Val.HeaderText = "Value";
            this.Val.Name = "Val";
            // 
            // btnCloneSave
            // 
            this.btnCloneSave.Location = new System.Drawing.Point(61, 75);
            this.btnCloneSave.Name = "btnCloneSave";
            this.btnCloneSave.Size = new System.Drawing.Size(52, 21);
            this.btnCloneSave.TabIndex = 3;
            this.btnCloneSave.Text = "Save";
            this.btnCloneSave.UseVisualStyleBackColor = true;
            this.btnCloneSave.Click += new System.EventHandler(this.btnCloneSave_Click);
            // 
            // btnCloneLoad
            // 
            this.btnCloneLoad.Location = new System.Drawing.Point(3, 75);
            this.btnCloneLoad.Name = "btnCloneLoad";
            this.btnCloneLoad.Size = new System.Drawing.Size(52, 21);
            this.btnCloneLoad.TabIndex = 3;
            this.btnCloneLoad.Text = "Load";
            this.btnCloneLoad.UseVisualStyleBackColor = true;
            this.btnCloneLoad.Click += new System.EventHandler(this.btnCloneLoad_Click);
            // 
            // btnCloneWrite
            // 
            this.btnCloneWrite.Location = new System.Drawing.Point(31, 40);
            this.btnCloneWrite.Name = "btnCloneWrite";
            this.btnCloneWrite.Size = new System.Drawing.Size(52, 21);
            this.btnCloneWrite.TabIndex = 2;
            this.btnCloneWrite.Text = "Write";
            this.btnCloneWrite.UseVisualStyleBackColor = true;
            this.btnCloneWrite.Click += new System.EventHandler(this.btnCloneWrite_Click);
            // 
            // cbFactory
            // 
            this.cbFactory.AutoSize = true;
            this.cbFactory.Location = new System.Drawing.Point(89, 43);
            this.cbFactory.Name = "cbFactory";
            this.cbFactory.Size = new System.Drawing.Size(81, 17);
            this.cbFactory.TabIndex = 1;
            this.cbFactory.Text = "FactoryAlso";
            this.cbFactory.UseVisualStyleBackColor = true;
            // 
            // btnCloneRead
            // 
            this.btnCloneRead.Location = new System.Drawing.Point(31, 12);
            this.btnCloneRead.Name = "btnCloneRead";
            this.btnCloneRead.Size = new System.Drawing.Size(52, 21);
            this.btnCloneRead.TabIndex = 0;
            this.btnCloneRead.Text = "Read";
            this.btnCloneRead.UseVisualStyleBackColor = true;
            this.btnCloneRead.Click += new System.EventHandler(this.btnCloneRead_Click);
            // 
            // cbAccurateMA
            // 
            this.cbAccurateMA.AutoSize = true;
            this.cbAccurateMA.Location = new System.Drawing.Point(17, 54);
            this.cbAccurateMA.Name = "cbAccurateMA";
            this.cbAccurateMA.Size = new System.Drawing.Size(147, 17);
            this.cbAccurateMA.TabIndex = 15;
            this.cbAccurateMA.Text = "Provide Accurate 4-20mA";
            this.cbAccurateMA.UseVisualStyleBackColor = true;
            this.cbAccurateMA.CheckedChanged += new System.EventHandler(this.cbAccurateMA_CheckedChanged);
            // 
            // lblFlow
            // 
            this.lblFlow.AutoSize = true;
            this.lblFlow.Location = new System.Drawing.Point(15, 29);
            this.lblFlow.Name = "lblFlow";
            this.lblFlow.Size = new System.Drawing.Size(34, 13);
            this.lblFlow.TabIndex = 17;
            this.lblFlow.Text = "3.011";
            this.lblFlow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.lblFlow, "Flow");
            // 
            // lblFlowTag
            // 
            this.lblFlowTag.AutoSize = true;
            this.lblFlowTag.Location = new System.Drawing.Point(47, 29);
            this.lblFlowTag.Name = "lblFlowTag";
            this.lblFlowTag.Size = new System.Drawing.Size(25, 13);
            this.lblFlowTag.TabIndex = 18;
            this.lblFlowTag.Text = "m/s";
            this.lblFlowTag.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLocation
            // 
            this.lblLocation.AutoSize = true;
            this.lblLocation.Location = new System.Drawing.Point(54, 16);
            this.lblLocation.Name = "lblLocation";
            this.lblLocation.Size = new System.Drawing.Size(64, 13);
            this.lblLocation.TabIndex = 19;
            this.lblLocation.Text = "i-captor flow";
            this.toolTip1.SetToolTip(this.lblLocation, "Location");
            // 
            // lblSerial
            // 
            this.lblSerial.AutoSize = true;
            this.lblSerial.Location = new System.Drawing.Point(6, 16);
            this.lblSerial.Name = "lblSerial";
            this.lblSerial.Size = new System.Drawing.Size(49, 13);
            this.lblSerial.TabIndex = 20;
            this.lblSerial.Text = "8675309";
            this.toolTip1.SetToolTip(this.lblSerial, "Serial Number");
            // 
            // gbIcaptor
            // 
            this.gbIcaptor.Controls.Add(this.lblTempTag);
            this.gbIcaptor.Controls.Add(this.lblTemp);
            this.gbIcaptor.Controls.Add(this.lblstab);
            this.gbIcaptor.Controls.Add(this.lblCur);
            this.gbIcaptor.Controls.Add(this.lblPrev);
            this.gbIcaptor.Controls.Add(this.lblmA);
            this.gbIcaptor.Controls.Add(this.lblSerial);
            this.gbIcaptor.Controls.Add(this.lblLocation);
            this.gbIcaptor.Controls.Add(this.lblFlow);
            this.gbIcaptor.Controls.Add(this.lblFlowTag);
            this.gbIcaptor.Location = new System.Drawing.Point(482, 34);
            this.gbIcaptor.Name = "gbIcaptor";
            this.gbIcaptor.Size = new System.Drawing.Size(170, 96);
            this.gbIcaptor.TabIndex = 21;
            this.gbIcaptor.TabStop = false;
            this.gbIcaptor.Text = ".  4120.30";
            // 
            // lblTempTag
            // 
            this.lblTempTag.AutoSize = true;
            this.lblTempTag.Location = new System.Drawing.Point(47, 42);
            this.lblTempTag.Name = "lblTempTag";
            this.lblTempTag.Size = new System.Drawing.Size(25, 13);
            this.lblTempTag.TabIndex = 25;
            this.lblTempTag.Text = "m/s";
            this.lblTempTag.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTemp
            // 
            this.lblTemp.AutoSize = true;
            this.lblTemp.Location = new System.Drawing.Point(15, 42);
            this.lblTemp.Name = "lblTemp";
            this.lblTemp.Size = new System.Drawing.Size(34, 13);
            this.lblTemp.TabIndex = 24;
            this.lblTemp.Text = "3.011";
            this.lblTemp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.lblTemp, "Temperature");
            // 
            // lblstab
            // 
            this.lblstab.AutoSize = true;
            this.lblstab.Location = new System.Drawing.Point(54, 78);
            this.lblstab.Name = "lblstab";
            this.lblstab.Size = new System.Drawing.Size(19, 13);
            this.lblstab.TabIndex = 23;
            this.lblstab.Text = "11";
            this.lblstab.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip1.SetToolTip(this.lblstab, "Stability");
            // 
            // lblCur
            // 
            this.lblCur.AutoSize = true;
            this.lblCur.Location = new System.Drawing.Point(11, 78);
            this.lblCur.Name = "lblCur";
            this.lblCur.Size = new System.Drawing.Size(37, 13);
            this.lblCur.TabIndex = 22;
            this.lblCur.Text = "22315";
            this.lblCur.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.lblCur, "CurMagic");
            // 
            // lblPrev
            // 
            this.lblPrev.AutoSize = true;
            this.lblPrev.Location = new System.Drawing.Point(11, 63);
            this.lblPrev.Name = "lblPrev";
            this.lblPrev.Size = new System.Drawing.Size(37, 13);
            this.lblPrev.TabIndex = 22;
            this.lblPrev.Text = "22315";
            this.lblPrev.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.lblPrev, "PriorMagic");
            // 
            // lblmA
            // 
            this.lblmA.AutoSize = true;
            this.lblmA.Location = new System.Drawing.Point(80, 29);
            this.lblmA.Name = "lblmA";
            this.lblmA.Size = new System.Drawing.Size(52, 13);
            this.lblmA.TabIndex = 21;
            this.lblmA.Text = "3.011 mA";
            this.lblmA.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.lblmA, "Flow mA");
            // 
            // lblAccurateRef
            // 
            this.lblAccurateRef.AutoSize = true;
            this.lblAccurateRef.Location = new System.Drawing.Point(34, 68);
            this.lblAccurateRef.Name = "lblAccurateRef";
            this.lblAccurateRef.Size = new System.Drawing.Size(113, 13);
            this.lblAccurateRef.TabIndex = 19;
            this.lblAccurateRef.Text = "From Reference Meter";
            // 
            // gbRef
            // 
            this.gbRef.Controls.Add(this.refvel);
            this.gbRef.Controls.Add(this.refmodel);
            this.gbRef.Controls.Add(this.lblAccurateRef);
            this.gbRef.Controls.Add(this.cbAccurateMA);
            this.gbRef.Controls.Add(this.refveltag);
            this.gbRef.Location = new System.Drawing.Point(482, 136);
            this.gbRef.Name = "gbRef";
            this.gbRef.Size = new System.Drawing.Size(170, 110);
            this.gbRef.TabIndex = 22;
            this.gbRef.TabStop = false;
            this.gbRef.Text = ".  Automated Reference Meter";
            // 
            // refvel
            // 
            this.refvel.AutoSize = true;
            this.refvel.Location = new System.Drawing.Point(8, 29);
            this.refvel.Name = "refvel";
            this.refvel.Size = new System.Drawing.Size(34, 13);
            this.refvel.TabIndex = 26;
            this.refvel.Text = "3.011";
            this.refvel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.refvel, "Reference Flow");
            // 
            // refmodel
            // 
            this.refmodel.AutoSize = true;
            this.refmodel.Location = new System.Drawing.Point(8, 16);
            this.refmodel.Name = "refmodel";
            this.refmodel.Size = new System.Drawing.Size(75, 13);
            this.refmodel.TabIndex = 19;
            this.refmodel.Text = "UHS-10022 -?";
            this.toolTip1.SetToolTip(this.refmodel, "Reference Meter Model");
            // 
            // refveltag
            // 
            this.refveltag.AutoSize = true;
            this.refveltag.Location = new System.Drawing.Point(47, 29);
            this.refveltag.Name = "refveltag";
            this.refveltag.Size = new System.Drawing.Size(13, 13);
            this.refveltag.TabIndex = 18;
            this.refveltag.Text = "?";
            this.refveltag.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tmrIcaptor
            // 
            this.tmrIcaptor.Interval = 250;
            this.tmrIcaptor.Tick += new System.EventHandler(this.tmrIcaptor_Tick);
            // 
            // toolStripSplitButton1
            // 
            this.toolStripSplitButton1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSplitButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearToolStripMenuItem});
            this.toolStripSplitButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButton1.Image")));
            this.toolStripSplitButton1.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolStripSplitButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSplitButton1.Name = "toolStripSplitButton1";
            this.toolStripSplitButton1.Size = new System.Drawing.Size(32, 20);
            this.toolStripSplitButton1.Text = "toolStripSplitButton1";
            this.toolStripSplitButton1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolStripSplitButton1.ButtonClick += new System.EventHandler(this.toolStripSplitButton1_ButtonClick);
            // 
            // clearToolStripMenuItem
            // 
            this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            this.clearToolStripMenuItem.Size = new System.Drawing.Size(67, 22);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(136, 17);
            this.toolStripStatusLabel1.Text = "Connect/Discover First...";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSplitButton1,
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 291);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(664, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 12;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // gbSettings
            // 
            this.gbSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.gbSettings.Controls.Add(this.groupBox1);
            this.gbSettings.Controls.Add(this.groupBox2);
            this.gbSettings.Controls.Add(this.label4);
            this.gbSettings.Controls.Add(this.btnGotoRef);
            this.gbSettings.Location = new System.Drawing.Point(0, 78);
            this.gbSettings.Name = "gbSettings";
            this.gbSettings.Size = new System.Drawing.Size(461, 157);
            this.gbSettings.TabIndex = 22;
            this.gbSettings.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tbT4mA);
            this.groupBox2.Controls.Add(this.tbT20mA);
            this.groupBox2.Controls.Add(this.tbF4mA);
            this.groupBox2.Controls.Add(this.tbF20mA);
            this.groupBox2.Controls.Add(this.btnSetAnalog);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.lblTempUnits);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.lblFlowUnits);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Location = new System.Drawing.Point(256, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(199, 123);
            this.groupBox2.TabIndex = 22;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "4-20mA";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnSetLocation);
            this.groupBox1.Controls.Add(this.btnPipeIDset);
            this.groupBox1.Controls.Add(this.lblPipeIDUnits);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.tbLocation);
            this.groupBox1.Controls.Add(this.tbPipeID);
            this.groupBox1.Controls.Add(this.cbUnitMode);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.btnSetUnits);
            this.groupBox1.Location = new System.Drawing.Point(9, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(247, 122);
            this.groupBox1.TabIndex = 23;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Basics";
            // 
            // btnOpenLog
            // 
            this.btnOpenLog.Location = new System.Drawing.Point(590, 268);
            this.btnOpenLog.Name = "btnOpenLog";
            this.btnOpenLog.Size = new System.Drawing.Size(74, 20);
            this.btnOpenLog.TabIndex = 23;
            this.btnOpenLog.Text = "Logfile...";
            this.toolTip1.SetToolTip(this.btnOpenLog, "Open the current log file");
            this.btnOpenLog.UseVisualStyleBackColor = true;
            this.btnOpenLog.Click += new System.EventHandler(this.btnOpenLog_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(664, 313);
            this.Controls.Add(this.btnOpenLog);
            this.Controls.Add(this.gbRef);
            this.Controls.Add(this.gbIcaptor);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.tbTabs);
            this.Name = "Form1";
            this.Text = "4120.30 Field Calibration";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.tbTabs.ResumeLayout(false);
            this.tbIcaptorConnect.ResumeLayout(false);
            this.tbIcaptorConnect.PerformLayout();
            this.tbRefConnect.ResumeLayout(false);
            this.tbRefConnect.PerformLayout();
            this.tbOEM.ResumeLayout(false);
            this.tbOEM.PerformLayout();
            this.tbCal420.ResumeLayout(false);
            this.tbCal420.PerformLayout();
            this.tbTempCal.ResumeLayout(false);
            this.tbTempCal.PerformLayout();
            this.tbCalibrate.ResumeLayout(false);
            this.tbCalibrate.PerformLayout();
            this.tbClone.ResumeLayout(false);
            this.tbClone.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvClone)).EndInit();
            this.gbIcaptor.ResumeLayout(false);
            this.gbIcaptor.PerformLayout();
            this.gbRef.ResumeLayout(false);
            this.gbRef.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.gbSettings.ResumeLayout(false);
            this.gbSettings.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
