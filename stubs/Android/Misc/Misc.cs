// Stand-in for small parts of Mono.Android the app names: android.bluetooth.BluetoothDevice, the framework
// R (Android.Resource), and namespaces that appear only in using directives
// (Provider, Hardware, Locations, Service.Controls).
namespace Android
{
    // Framework resource ids; values are this stand-in's own (the app's ids start at 0x7f000000).
    public sealed class Resource
    {
        public static class Layout
        {
            public const int SimpleListItem1 = 0x01090001;
            public const int SimpleSpinnerItem = 0x01090002;
            public const int SimpleSpinnerDropDownItem = 0x01090003;
        }

        public static class Id
        {
            public const int Text1 = 0x01020001;
        }
    }
}

namespace Android.Bluetooth
{
    // Created by the BLE stand-ins for their simulated peripherals.
    public class BluetoothDevice : Java.Lang.Object
    {
        public BluetoothDevice(string address, string name)
        {
            Address = address;
            Name = name;
        }

        public string Address { get; }
        public string Name { get; set; }

        public override string ToString() => Address;
    }
}

namespace Android.Provider
{
    public static class Telephony
    {
    }
}

namespace Android.Hardware
{
    public abstract class HardwareBuffer : Java.Lang.Object
    {
    }
}

namespace Android.Locations
{
    public abstract class LocationManager : Java.Lang.Object
    {
    }
}

namespace Android.Service.Controls
{
    public abstract class ControlsProviderService : Java.Lang.Object
    {
    }
}
