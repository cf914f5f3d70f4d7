/*
 * Configures log4net from the application config, then runs Form1's message loop until it closes.
 */
using System;
using System.Windows.Forms;

namespace FieldCal
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            log4net.Config.XmlConfigurator.Configure();
            Application.Run(new Form1());
        }
    }
}
