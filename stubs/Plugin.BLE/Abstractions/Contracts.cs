// Stand-in for Plugin.BLE's contracts (Plugin.BLE.Abstractions.Contracts): the Bluetooth LE interfaces the app talks to.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions.EventArgs;

namespace Plugin.BLE.Abstractions.Contracts
{
    public interface IBluetoothLE
    {
        IAdapter Adapter { get; }
    }

    public interface IAdapter
    {
        event EventHandler<DeviceEventArgs> DeviceDiscovered;
        event EventHandler<DeviceErrorEventArgs> DeviceConnectionLost;

        Task StartScanningForDevicesAsync(Guid[] serviceUuids = null, Func<IDevice, bool> deviceFilter = null,
            bool allowDuplicatesKey = false, CancellationToken cancellationToken = default);
        Task StopScanningForDevicesAsync();
        /// <summary>
        /// Plugin.BLE's ConnectToDeviceAsync also takes a ConnectParameters argument before the
        /// cancellation token, which this stub leaves out.
        /// </summary>
        Task ConnectToDeviceAsync(IDevice device, CancellationToken cancellationToken = default);
    }

    public interface IDevice
    {
        Guid Id { get; }
        string Name { get; }
        DeviceState State { get; }
        object NativeDevice { get; }
        Task<IService> GetServiceAsync(Guid id, CancellationToken cancellationToken = default);
    }

    public interface IService
    {
        Guid Id { get; }
        IDevice Device { get; }
        Task<ICharacteristic> GetCharacteristicAsync(Guid id);
    }

    public interface ICharacteristic
    {
        event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated;
        byte[] Value { get; }
        Task StartUpdatesAsync(CancellationToken cancellationToken = default);
    }
}
