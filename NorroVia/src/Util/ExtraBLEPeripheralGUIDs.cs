using System;

namespace NorroVia.Util
{
    /**
     * Defines GUIDs for common Bluetooth LE peripherals.
     */
    public static class ExtraBLEPeripheralGUIDs
    {
        /**
         * Service for Evrorex Hydraulic Hand Dynamometer.
         */
        public static Guid EvrorexNordicUARTService = Guid.ParseExact("6E400001-B5A3-F393-E0A9-E50E24DCCA9E", "d");

        /**
         * Evrorex write characteristic
         */
        public static Guid EvrorexRXCharacteristic = Guid.ParseExact("6E400002-B5A3-F393-E0A9-E50E24DCCA9E", "d");

        /**
         * Evrorex read characteristic
         */
        public static Guid EvrorexTXCharacteristic = Guid.ParseExact("6E400003-B5A3-F393-E0A9-E50E24DCCA9E", "d");
    }
}
