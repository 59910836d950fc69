// Stand-in for Plugin.BLE's CrossBluetoothLE (Plugin.BLE): the entry point; Current is the simulated adapter of EvrorexSimulation.cs.
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;

namespace Plugin.BLE
{
    public static class CrossBluetoothLE
    {
        static readonly IBluetoothLE current = new SimulatedBluetoothLE();

        public static IBluetoothLE Current => current;
    }

    class SimulatedBluetoothLE : IBluetoothLE
    {
        public BluetoothState State => BluetoothState.On;
        public bool IsAvailable => true;
        public bool IsOn => true;
        public IAdapter Adapter { get; } = new SimulatedAdapter();
    }
}
