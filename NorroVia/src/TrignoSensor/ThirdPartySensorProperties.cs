/*
 * Plain mutable record describing a third-party sensor for display: name, status text, image
 * resource, battery text, MAC address and a checked flag.
 */
namespace NorroVia.TrignoSensor {
    public class ThirdPartySensorProperties {
        public string Name { get; set; }
        public string Status { get; set; }
        public int SensorImage { get; set; }
        public string Battery { get; set; }
        public string MACAddress { get; set; }
        public bool IsChecked { get; set; }
    }
}
