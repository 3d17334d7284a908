// Stand-in for Microsoft.WindowsMobile.Status: watches the device state file and raises Changed when a property's value changes.
using System;
using System.Windows.Forms;
using Win32;

namespace Microsoft.WindowsMobile.Status
{
    public enum SystemProperty
    {
        PhoneSignalStrength,
        PhoneCallTalking,
        PowerBatteryState
    }

    public delegate void ChangeEventHandler(object sender, ChangeEventArgs args);

    public class ChangeEventArgs : EventArgs
    {
        internal ChangeEventArgs(object newValue)
        {
            NewValue = newValue;
        }

        public object NewValue { get; private set; }
    }

    public class SystemState
    {
        readonly Timer _Watch = new Timer();
        int _Value;

        public SystemState(SystemProperty property)
        {
            Property = property;
            _Value = DeviceState.Read(property.ToString());
            // This stub polls once a second, so a value that changes and changes back between
            // ticks raises nothing; the real class is told of changes by the State and
            // Notifications Broker.
            _Watch.Interval = 1000;
            _Watch.Tick += new EventHandler(Watch_Tick);
            _Watch.Enabled = true;
        }

        public SystemProperty Property { get; private set; }

        public event ChangeEventHandler Changed;

        private void Watch_Tick(object sender, EventArgs e)
        {
            int value = DeviceState.Read(Property.ToString());
            if (value != _Value)
            {
                _Value = value;
                if (Changed != null)
                    Changed(this, new ChangeEventArgs(value));
            }
        }
    }
}
