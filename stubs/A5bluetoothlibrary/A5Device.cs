// Stand-in for a5.com.a5bluetoothlibrary.A5Device of the Activ5 dynamometer's Java library: one dynamometer.
using Android.Bluetooth;

namespace SYMELOR.Com.A5bluetoothlibrary
{
    public class A5Device : Java.Lang.Object
    {
        public A5Device(BluetoothDevice device)
        {
            Device = device;
        }

        public BluetoothDevice Device { get; }

        public bool EvergreenMode { get; set; }
    }
}
