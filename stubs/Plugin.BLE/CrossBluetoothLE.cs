// Stand-in for Plugin.BLE's CrossBluetoothLE (Plugin.BLE): the entry point; Current is the simulated adapter of EvrorexSimulation.cs.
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
        public IAdapter Adapter { get; } = new SimulatedAdapter();
    }
}
