using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace FieldCal
{
    /// <summary>
    /// Links a command's standard output to a text box, so that a meter program can type its
    /// readings where the 4-20mA calibration waits for them.
    /// </summary>
    public class LinkedProc
    {
        /// <summary>A running link: the command whose output feeds the box.</summary>
        public class ALinkedProc
        {
            public Process Proc;
        }

        /// <summary>
        /// Starts command (program and arguments split at the first space). Each output line
        /// replaces the box's text, or is appended when append is set; with commit set, each line
        /// also marks the box's value as entered (Tag "*"), as leaving the box does.
        /// </summary>
        public ALinkedProc MakeLink(TextBox box, string command, bool commit, bool append)
        {
            Process proc = new Process();
            proc.StartInfo.FileName = command.Split(' ')[0];
            proc.StartInfo.Arguments = command.Substring(proc.StartInfo.FileName.Length);
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.CreateNoWindow = true;
            proc.Start();
            // A thread of its own reads the output: each async reader holds a pool thread, and
            // under Mono a third one may wait behind the others for good.
            new Thread(() =>
            {
                try
                {
                    string line;
                    while ((line = proc.StandardOutput.ReadLine()) != null)
                    {
                        string reading = line;
                        box.BeginInvoke(new MethodInvoker(() =>
                        {
                            box.Text = append ? box.Text + reading : reading;
                            if (commit)
                            {
                                box.Tag = "*";
                            }
                        }));
                    }
                }
                catch (Exception)
                {
                    // the link was closed, or its box went with the window
                }
            }) { IsBackground = true }.Start();
            return new ALinkedProc { Proc = proc };
        }

        /// <summary>Ends the link's command; a link that Go has closed may be closed again by EC.</summary>
        public void CloseLink(ALinkedProc link)
        {
            if (link.Proc == null)
            {
                return;
            }
            if (!link.Proc.HasExited)
            {
                link.Proc.Kill();
            }
            link.Proc.Close();
            link.Proc = null;
        }
    }
}
