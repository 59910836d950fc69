using System;

namespace NorroVia.TrignoEvent
{

    /// <summary>
    /// Carries the name and address of a chosen Bluetooth device to the page that lists the
    /// devices.
    /// </summary>
    public class CheckButtonClickEventArgs : EventArgs
    {
        //Data need to pass to Main since we want all the device show in the same page
        public String DeviceName { get; private set; }
        public String MACAddress { get; private set; }


        public CheckButtonClickEventArgs(string deviceName, string deviceAddress) : base()
        {
            this.DeviceName = deviceName;
            this.MACAddress = deviceAddress;
        }

    }
}
