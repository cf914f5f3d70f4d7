// Stand-in for WMI's System.Management, which Mono does not implement: only the members FieldCal
// uses. It watches what FieldCal asks WMI about, the serial ports: it polls
// SerialPort.GetPortNames() every WITHIN seconds of its query and raises EventArrived on a
// creation query when a port appears, and on a deletion query when one goes.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace System.Management
{
    public class WqlEventQuery
    {
        public readonly string QueryString;

        public WqlEventQuery(string queryString)
        {
            QueryString = queryString;
        }
    }

    public class PropertyData
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class ManagementBaseObject
    {
        public readonly List<PropertyData> Properties = new List<PropertyData>();

        public object this[string propertyName]
        {
            get { return Properties.First(p => p.Name == propertyName).Value; }
        }
    }

    public class EventArrivedEventArgs : EventArgs
    {
        public ManagementBaseObject NewEvent { get; set; }
    }

    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    public class ManagementEventWatcher
    {
        private readonly bool creation;
        private readonly int period;
        private Timer timer;
        private string[] ports;

        public event EventArrivedEventHandler EventArrived;

        public ManagementEventWatcher(WqlEventQuery query)
        {
            creation = query.QueryString.Contains("__InstanceCreationEvent");
            period = 1000 * int.Parse(Regex.Match(query.QueryString, @"WITHIN (\d+)").Groups[1].Value);
        }

        public void Start()
        {
            ports = SerialPort.GetPortNames();
            timer = new Timer(Poll, null, period, period);
        }

        public void Stop()
        {
            timer.Dispose();
        }

        private void Poll(object state)
        {
            // the known list is updated before raising, so a poll that starts while a handler
            // waits (on a busy UI thread) sees the change as known: one event per change
            string[] now = SerialPort.GetPortNames();
            string[] was = Interlocked.Exchange(ref ports, now);
            foreach (string port in creation ? now.Except(was) : was.Except(now))
            {
                ManagementBaseObject device = new ManagementBaseObject();
                device.Properties.Add(new PropertyData { Name = "DeviceID", Value = port });
                ManagementBaseObject newEvent = new ManagementBaseObject();
                newEvent.Properties.Add(new PropertyData { Name = "TargetInstance", Value = device });
                EventArrived?.Invoke(this, new EventArrivedEventArgs { NewEvent = newEvent });
            }
        }
    }
}
