// Stand-in for a5.com.a5bluetoothlibrary.A5DeviceManager of the Activ5 dynamometer's Java library:
// a simulated dynamometer that reports through the IA5BluetoothCallback given to SetCallback.
// Settings (environment, read at each scan and connect):
//   ACTIV5_PRESENT     1 = a scan finds the dynamometer, 0 = it finds none [1]
//   ACTIV5_FORCE       mean isometric reading (int); readings vary by 10 % over a 4 s cycle [200]
//   ACTIV5_DROP_AFTER  seconds after connecting at which the device disconnects [never]
//   ACTIV5_ERROR       133 = Connect calls On133Error instead of connecting [none]
// Scan and connect answer on a worker thread; while connected, DidReceiveIsometric comes at 10 Hz.
using System;
using System.Threading;
using Android.Bluetooth;
using Android.Content;

namespace SYMELOR.Com.A5bluetoothlibrary
{
    public class A5DeviceManager
    {
        const string DeviceName = "ACTIV5-SIM";
        const string DeviceAddress = "A5:00:00:00:00:01";
        const int ScanMilliseconds = 500;
        const int PeriodMilliseconds = 100;

        readonly object mLock = new object();
        IA5BluetoothCallback mCallback;
        A5Device mConnected;
        CancellationTokenSource mStream;

        public static A5DeviceManager Instance { get; } = new A5DeviceManager();

        public void InitializeDeviceManager(Context context)
        {
        }

        public void SetCallback(IA5BluetoothCallback callback)
        {
            mCallback = callback;
        }

        public void ScanForDevices()
        {
            IA5BluetoothCallback callback = mCallback;
            Run(() =>
            {
                Thread.Sleep(ScanMilliseconds);
                // A connected dynamometer no longer advertises, so a scan does not find it again.
                if (Setting("ACTIV5_PRESENT", 1) != 0 && mConnected == null)
                {
                    callback?.DeviceFound(new A5Device(new BluetoothDevice(DeviceAddress, DeviceName)));
                }
                callback?.SearchCompleted();
            });
        }

        public void Connect(Context context, A5Device device)
        {
            IA5BluetoothCallback callback = mCallback;
            Run(() =>
            {
                if (Setting("ACTIV5_ERROR", 0) == 133)
                {
                    callback?.On133Error();
                    return;
                }
                CancellationTokenSource stream = new CancellationTokenSource();
                lock (mLock)
                {
                    mStream?.Cancel();
                    mStream = stream;
                    mConnected = device;
                }
                callback?.DeviceConnected(device);
                Stream(callback, device, stream.Token, Setting("ACTIV5_FORCE", 200), Setting("ACTIV5_DROP_AFTER", 0));
            });
        }

        void Stream(IA5BluetoothCallback callback, A5Device device, CancellationToken token, int force, int dropAfter)
        {
            DateTime start = DateTime.UtcNow;
            while (!token.WaitHandle.WaitOne(PeriodMilliseconds))
            {
                double seconds = (DateTime.UtcNow - start).TotalSeconds;
                if (dropAfter > 0 && seconds >= dropAfter)
                {
                    lock (mLock)
                    {
                        if (mConnected == device)
                        {
                            mConnected = null;
                        }
                    }
                    callback?.DeviceDisconnected(device);
                    return;
                }
                int value = (int)Math.Round(force * (1 + 0.1 * Math.Sin(2 * Math.PI * seconds / 4)));
                callback?.DidReceiveIsometric(device, value);
            }
        }

        static void Run(Action action)
        {
            new Thread(() => action()) { IsBackground = true, Name = "A5DeviceManager" }.Start();
        }

        static int Setting(string name, int fallback)
        {
            return int.TryParse(Environment.GetEnvironmentVariable(name), out int value) ? value : fallback;
        }
    }
}
