// Stand-in for Plugin.BLE's Android adapter and the Evrorex hydraulic hand dynamometer behind it:
// a simulated Bluetooth LE adapter that knows one Nordic UART peripheral, "Evrorex Dynamometer"
// (service 6E400001-B5A3-F393-E0A9-E50E24DCCA9E, TX notify 6E400003-…, RX write 6E400002-…).
// Settings (environment, read at each scan, connect and notification):
//   EVROREX_PRESENT     1 = a scan finds the dynamometer, 0 = it finds none [1]
//   EVROREX_FORCE       mean grip force in kg; readings vary by 10 % over a 4 s cycle [25]
//   EVROREX_DROP_AFTER  seconds after connecting at which the link is lost: DeviceConnectionLost [never]
// Notification format: while updates run, the TX characteristic notifies every 100 ms the force in
// kg as ASCII text with two decimals and a line feed, invariant culture, e.g. "25.40\n".
// Events come on worker threads: DeviceDiscovered about 200 ms after a scan starts, ValueUpdated on
// the update thread; a connect takes about 300 ms. A scan ends after ScanTimeout (3000 ms here), or at
// StopScanningForDevicesAsync / cancellation.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using Plugin.BLE.Abstractions.Exceptions;

namespace Plugin.BLE
{
    public static class EvrorexSimulation
    {
        public const string DeviceName = "Evrorex Dynamometer";
        public const string DeviceAddress = "EE:00:00:00:00:01";
        public static readonly Guid ServiceId = Guid.Parse("6E400001-B5A3-F393-E0A9-E50E24DCCA9E");
        public static readonly Guid RxId = Guid.Parse("6E400002-B5A3-F393-E0A9-E50E24DCCA9E");
        public static readonly Guid TxId = Guid.Parse("6E400003-B5A3-F393-E0A9-E50E24DCCA9E");

        public static bool Present => Setting("EVROREX_PRESENT", 1) != 0;
        public static double Force => Setting("EVROREX_FORCE", 25);
        public static double DropAfterSeconds => Setting("EVROREX_DROP_AFTER", 0);

        // The reading t seconds after updates started.
        public static double ForceAt(double t)
        {
            return Math.Max(0, Force * (1 + 0.1 * Math.Sin(2 * Math.PI * t / 4)));
        }

        public static byte[] Encode(double kg)
        {
            return Encoding.ASCII.GetBytes(kg.ToString("F2", CultureInfo.InvariantCulture) + "\n");
        }

        static double Setting(string name, double fallback)
        {
            string s = Environment.GetEnvironmentVariable(name);
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : fallback;
        }
    }

    class SimulatedAdapter : IAdapter
    {
        readonly object gate = new object();
        CancellationTokenSource scan;

        public event EventHandler<DeviceEventArgs> DeviceDiscovered;
        public event EventHandler<DeviceErrorEventArgs> DeviceConnectionLost;

        public bool IsScanning { get; private set; }
        /// <summary>
        /// Plugin.BLE's own adapter defaults ScanTimeout to 10000 ms and raises ScanTimeoutElapsed
        /// when a scan runs out, an event this stub does not have.
        /// </summary>
        public int ScanTimeout { get; set; } = 3000;

        internal SimulatedDevice Evrorex { get; }

        public SimulatedAdapter()
        {
            Evrorex = new SimulatedDevice(this);
        }

        public async Task StartScanningForDevicesAsync(Guid[] serviceUuids = null, Func<IDevice, bool> deviceFilter = null,
            bool allowDuplicatesKey = false, CancellationToken cancellationToken = default)
        {
            CancellationTokenSource cts;
            lock (gate)
            {
                if (IsScanning)
                {
                    return;
                }
                IsScanning = true;
                cts = scan = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            }
            try
            {
                await Task.Delay(200, cts.Token).ConfigureAwait(false);
                bool wanted = serviceUuids == null || serviceUuids.Length == 0 || serviceUuids.Contains(EvrorexSimulation.ServiceId);
                if (EvrorexSimulation.Present && wanted && (deviceFilter == null || deviceFilter(Evrorex)))
                {
                    DeviceDiscovered?.Invoke(this, new DeviceEventArgs { Device = Evrorex });
                }
                await Task.Delay(Math.Max(0, ScanTimeout - 200), cts.Token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                lock (gate)
                {
                    IsScanning = false;
                    scan = null;
                }
            }
        }

        public Task StopScanningForDevicesAsync()
        {
            lock (gate) scan?.Cancel();
            return Task.CompletedTask;
        }

        public async Task ConnectToDeviceAsync(IDevice device, CancellationToken cancellationToken = default)
        {
            // A null device ends here in a DeviceConnectionException with an empty id, unlike
            // Plugin.BLE's adapter, which throws ArgumentNullException for a null device.
            if (device != Evrorex || !EvrorexSimulation.Present)
            {
                throw new DeviceConnectionException(device?.Id ?? Guid.Empty, device?.Name, "Device is out of range.");
            }
            if (Evrorex.State == DeviceState.Connected)
            {
                return;
            }
            Evrorex.State = DeviceState.Connecting;
            try
            {
                await Task.Delay(300, cancellationToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                Evrorex.State = DeviceState.Disconnected;
                throw;
            }
            int link;
            lock (gate)
            {
                Evrorex.State = DeviceState.Connected;
                link = ++Evrorex.Link;
            }

            double drop = EvrorexSimulation.DropAfterSeconds;
            if (drop > 0)
            {
                _ = Task.Delay(TimeSpan.FromSeconds(drop)).ContinueWith(_ => Drop(link));
            }
        }

        void Drop(int link)
        {
            lock (gate)
            {
                if (Evrorex.State != DeviceState.Connected || Evrorex.Link != link)
                {
                    return;
                }
                Evrorex.State = DeviceState.Disconnected;
            }
            Evrorex.Tx.StopUpdates();
            DeviceConnectionLost?.Invoke(this, new DeviceErrorEventArgs { Device = Evrorex, ErrorMessage = "Connection lost." });
        }
    }

    class SimulatedDevice : IDevice
    {
        readonly IService service;

        public SimulatedDevice(SimulatedAdapter adapter)
        {
            Id = Guid.Parse("00000000-0000-0000-0000-" + EvrorexSimulation.DeviceAddress.Replace(":", "").ToLowerInvariant());
            NativeDevice = new Android.Bluetooth.BluetoothDevice(EvrorexSimulation.DeviceAddress, EvrorexSimulation.DeviceName);
            service = new SimulatedService(this);
            Tx = new SimulatedCharacteristic(service, EvrorexSimulation.TxId, true);
            Rx = new SimulatedCharacteristic(service, EvrorexSimulation.RxId, false);
        }

        internal int Link;
        internal SimulatedCharacteristic Tx { get; }
        internal SimulatedCharacteristic Rx { get; }

        public Guid Id { get; }
        public string Name => EvrorexSimulation.DeviceName;
        public DeviceState State { get; internal set; }
        public object NativeDevice { get; }

        internal void EnsureConnected()
        {
            if (State != DeviceState.Connected)
            {
                throw new InvalidOperationException("The device is not connected.");
            }
        }

        public Task<IService> GetServiceAsync(Guid id, CancellationToken cancellationToken = default)
        {
            EnsureConnected();
            return Task.FromResult(id == service.Id ? service : null);
        }
    }

    class SimulatedService : IService
    {
        public SimulatedService(SimulatedDevice device)
        {
            Device = device;
        }

        public Guid Id => EvrorexSimulation.ServiceId;
        public IDevice Device { get; }

        SimulatedDevice Owner => (SimulatedDevice)Device;

        public Task<ICharacteristic> GetCharacteristicAsync(Guid id)
        {
            Owner.EnsureConnected();
            ICharacteristic c = id == Owner.Tx.Id ? Owner.Tx : id == Owner.Rx.Id ? Owner.Rx : null;
            return Task.FromResult(c);
        }
    }

    class SimulatedCharacteristic : ICharacteristic
    {
        readonly object gate = new object();
        CancellationTokenSource updates;

        public SimulatedCharacteristic(IService service, Guid id, bool canUpdate)
        {
            Service = service;
            Id = id;
            CanUpdate = canUpdate;
        }

        public event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated;

        public Guid Id { get; }
        public byte[] Value { get; private set; } = new byte[0];
        public bool CanUpdate { get; }
        public IService Service { get; }

        SimulatedDevice Owner => (SimulatedDevice)Service.Device;

        public Task StartUpdatesAsync(CancellationToken cancellationToken = default)
        {
            if (!CanUpdate)
            {
                throw new InvalidOperationException("Characteristic does not support update.");
            }
            Owner.EnsureConnected();
            lock (gate)
            {
                if (updates != null)
                {
                    return Task.CompletedTask;
                }
                CancellationTokenSource cts = updates = new CancellationTokenSource();
                new Thread(() => Notify(cts.Token)) { IsBackground = true, Name = "Evrorex notify" }.Start();
            }
            return Task.CompletedTask;
        }

        internal void StopUpdates()
        {
            lock (gate)
            {
                updates?.Cancel();
                updates = null;
            }
        }

        void Notify(CancellationToken token)
        {
            DateTime start = DateTime.UtcNow;
            while (!token.WaitHandle.WaitOne(100))
            {
                Value = EvrorexSimulation.Encode(EvrorexSimulation.ForceAt((DateTime.UtcNow - start).TotalSeconds));
                ValueUpdated?.Invoke(this, new CharacteristicUpdatedEventArgs(this));
            }
        }
    }
}
