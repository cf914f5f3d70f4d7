using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FieldCal.Tests
{
    /// <summary>
    /// FieldCal as a user has it: Program.Main on its own thread, and the test as the user,
    /// clicking and typing through the UI thread.
    /// </summary>
    public sealed class App : IDisposable
    {
        public readonly Form1 Form;
        private readonly Thread thread;
        private Exception ended;

        public App()
        {
            // as stubs/run starts it: the reference programs of App.config are named from here
            Environment.CurrentDirectory = Meter.Root;
            thread = new Thread(() =>
            {
                try { typeof(Form1).Assembly.EntryPoint.Invoke(null, null); }
                catch (Exception ex) { ended = ex; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Form = Wait(() => Application.OpenForms.OfType<Form1>().FirstOrDefault(f => f.IsHandleCreated && f.Visible && f.InvokeRequired), 20);
            // Form1_Load binds the clone grid last
            Wait(() => Ui(() => C<DataGridView>("dgvClone").DataSource != null));
        }

        public static T Wait<T>(Func<T> what, double seconds = 10)
        {
            DateTime until = DateTime.Now.AddSeconds(seconds);
            while (true)
            {
                T got = what();
                if (got != null && !got.Equals(false)) return got;
                if (DateTime.Now > until) throw new TimeoutException("waited " + seconds + " s in vain");
                Thread.Sleep(50);
            }
        }

        public T Ui<T>(Func<T> what) => (T)Form.Invoke(what);
        public void Ui(Action what) => Form.Invoke(what);
        /// <summary>Starts a click whose handler blocks (a dialog, a wait for input) and returns at once.</summary>
        public void Start(string button) => Form.BeginInvoke(new Action(() => Show(button).PerformClick()));

        public T C<T>(string name) where T : Control => (T)Form.Controls.Find(name, true).Single();
        public string Text(string name) => Ui(() => C<Control>(name).Text);
        public void Type(string name, string text) => Ui(() => C<Control>(name).Text = text);
        public void Click(string name) => Ui(() => Show(name).PerformClick());
        /// <summary>Brings up the tab the control is on, as the user does before using it.</summary>
        public Button Show(string name)
        {
            Button button = C<Button>(name);
            for (Control c = button; c != null; c = c.Parent)
                if (c is TabPage page) C<TabControl>("tbTabs").SelectedTab = page;
            return button;
        }
        public string Status => Ui(() => ((StatusStrip)C<Control>("statusStrip1")).Items["toolStripStatusLabel1"].Text);

        /// <summary>
        /// Answers the dialog that is up with its button of that text; in a file dialog, the file
        /// name is typed first.
        /// </summary>
        public void Answer(string button, string file = null)
        {
            var dialog = Wait(() => Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != Form && f.Visible)));
            Ui(() =>
            {
                if (file != null) dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = file;
                dialog.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
            });
            Wait(() => Ui(() => !dialog.Visible));
        }

        /// <summary>Connects to the meter's port as the user does.</summary>
        public void Connect(Meter meter)
        {
            Type("cbPort", meter.Port);
            Click("btnConnect");
        }

        /// <summary>Closes the window as the user does, and returns once Program.Main has returned.</summary>
        public void Dispose()
        {
            if (thread.IsAlive)
            {
                Form.BeginInvoke(new Action(Form.Close));
                Assert.True(thread.Join(20000), "the program did not end");
            }
            Assert.Null(ended);
        }
    }
}
