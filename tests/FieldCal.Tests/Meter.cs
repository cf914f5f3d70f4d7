/*
 * Each instance builds one serial connection. socat links a free /dev/ttyUSB<n> to a second
 * pseudo-terminal in a temporary directory, and the icaptor program runs under mono on that other
 * end. icaptor reads its flow from a rig file, whose path is also exported as RIG. Lines the
 * process prints are collected. The Written helpers turn the last write line for a register back
 * into values. Dispose ends the process, unplugs and deletes the directory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Modbus_Poll_CS;

namespace FieldCal.Tests
{
    /// <summary>
    /// The i-captor stand-in on a virtual serial cable: socat's pseudo-terminal pair, FieldCal's
    /// end at /dev/ttyUSB&lt;n&gt;, and the rig's flow file.
    /// </summary>
    public sealed class Meter : IDisposable
    {
        /// <summary>
        /// Five levels up from the test binaries; App makes it the working directory so relative
        /// program paths resolve from there.
        /// </summary>
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));
        public readonly string Port;
        public readonly string Rig;
        private readonly string dir;
        private readonly Process socat;
        private readonly Process icaptor;
        private readonly List<string> output = new List<string>();

        public Meter(int id = 42)
        {
            // The first n without an existing /dev/ttyUSB<n> is taken, and socat then creates that
            // link.
            int n = 0;
            while (File.Exists("/dev/ttyUSB" + n)) n++;
            Port = "/dev/ttyUSB" + n;
            dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            Rig = Path.Combine(dir, "rig");
            // The rig file must exist before icaptor starts; tests rely on its starting flow of
            // 3.0.
            Flow(3.0);
            Environment.SetEnvironmentVariable("RIG", Rig);
            socat = Process.Start("socat", string.Format("pty,raw,echo=0,link={0} pty,raw,echo=0,link={1}/icaptor", Port, dir));
            // socat creates both links after it starts, so icaptor is not started before its end
            // exists.
            App.Wait(() => File.Exists(Port) && File.Exists(dir + "/icaptor"));
            var info = new ProcessStartInfo("mono", string.Format("{0}/stubs/icaptor/bin/Debug/net48/icaptor.exe {1}/icaptor {2} {3}", Root, dir, Rig, id))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            info.EnvironmentVariables.Remove("LD_PRELOAD");
            icaptor = Process.Start(info);
            icaptor.OutputDataReceived += (s, e) => { lock (output) output.Add(e.Data); };
            icaptor.BeginOutputReadLine();
            // The first printed line is taken as the sign that icaptor is ready, allowing up to 30
            // s for it to start.
            App.Wait(() => Output.Length > 0, 30);
        }

        public void Flow(double flow) => File.WriteAllText(Rig, flow.ToString(System.Globalization.CultureInfo.InvariantCulture));

        /// <summary>
        /// kill with -STOP or -CONT pauses or resumes the process; the call returns once kill has
        /// run.
        /// </summary>
        public void Signal(string signal) => Process.Start("kill", signal + " " + icaptor.Id).WaitForExit();

        /// <summary>Pulls the cable: socat ends and its links go.</summary>
        public void Unplug()
        {
            // The HasExited check lets Unplug run again from Dispose after a test has already
            // unplugged.
            if (!socat.HasExited) Process.Start("kill", socat.Id.ToString()).WaitForExit();
            socat.WaitForExit();
            App.Wait(() => !File.Exists(Port));
        }

        /// <summary>
        /// A copy taken under the lock, since lines are added on the process's output thread.
        /// </summary>
        public string[] Output { get { lock (output) return output.ToArray(); } }

        /// <summary>The words of the last write to register, waiting a moment for it.</summary>
        public ushort[] Written(int register) => App.Wait(() => Output.Where(l => l != null && l.StartsWith("write " + register + " = "))
            .Select(l => l.Split('=')[1].Trim().Split(' ').Select(w => Convert.ToUInt16(w, 16)).ToArray()).LastOrDefault());

        /// <summary>
        /// Each waits as Written does, so a register never written ends in a TimeoutException.
        /// </summary>
        public float WrittenFloat(int register) => modbus.ToFloat(Written(register), 0);
        public int WrittenI32(int register) => modbus.ToI32(Written(register), 0);
        public string WrittenText(int register) => modbus.ToText(Written(register), 40);

        public void Dispose()
        {
            if (!icaptor.HasExited) icaptor.Kill();
            icaptor.WaitForExit();
            // closed here, not by a finalizer that could close a pipe that has its number by then
            icaptor.Close();
            Unplug();
            socat.Close();
            Directory.Delete(dir, true);
        }
    }
}
