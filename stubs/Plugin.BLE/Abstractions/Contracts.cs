// Stand-in for Plugin.BLE's contracts (Plugin.BLE.Abstractions.Contracts): the Bluetooth LE interfaces the app talks to.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions.EventArgs;

namespace Plugin.BLE.Abstractions.Contracts
{
    public interface IBluetoothLE
    {
        BluetoothState State { get; }
        bool IsAvailable { get; }
        bool IsOn { get; }
        IAdapter Adapter { get; }
    }

    public interface IAdapter
    {
        event EventHandler<DeviceEventArgs> DeviceDiscovered;
        event EventHandler<DeviceEventArgs> DeviceConnected;
        event EventHandler<DeviceEventArgs> DeviceDisconnected;
        event EventHandler<DeviceErrorEventArgs> DeviceConnectionLost;
        event EventHandler ScanTimeoutElapsed;

        bool IsScanning { get; }
        int ScanTimeout { get; set; }
        IReadOnlyList<IDevice> DiscoveredDevices { get; }
        IReadOnlyList<IDevice> ConnectedDevices { get; }

        Task StartScanningForDevicesAsync(Guid[] serviceUuids = null, Func<IDevice, bool> deviceFilter = null,
            bool allowDuplicatesKey = false, CancellationToken cancellationToken = default);
        Task StopScanningForDevicesAsync();
        Task ConnectToDeviceAsync(IDevice device, CancellationToken cancellationToken = default);
        Task DisconnectDeviceAsync(IDevice device);
    }

    public interface IDevice
    {
        Guid Id { get; }
        string Name { get; }
        int Rssi { get; }
        DeviceState State { get; }
        object NativeDevice { get; }
        Task<IReadOnlyList<IService>> GetServicesAsync(CancellationToken cancellationToken = default);
        Task<IService> GetServiceAsync(Guid id, CancellationToken cancellationToken = default);
    }

    public interface IService
    {
        Guid Id { get; }
        string Name { get; }
        IDevice Device { get; }
        Task<IReadOnlyList<ICharacteristic>> GetCharacteristicsAsync();
        Task<ICharacteristic> GetCharacteristicAsync(Guid id);
    }

    public interface ICharacteristic
    {
        event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated;
        Guid Id { get; }
        string Uuid { get; }
        string Name { get; }
        byte[] Value { get; }
        string StringValue { get; }
        bool CanRead { get; }
        bool CanWrite { get; }
        bool CanUpdate { get; }
        IService Service { get; }
        Task<byte[]> ReadAsync(CancellationToken cancellationToken = default);
        Task<bool> WriteAsync(byte[] data, CancellationToken cancellationToken = default);
        Task StartUpdatesAsync(CancellationToken cancellationToken = default);
        Task StopUpdatesAsync(CancellationToken cancellationToken = default);
    }
}
