/*
 * Groups the enums for sensor ordering, view holder kinds and channel colour priority.
 */
namespace NorroVia.TrignoLayout
{
    public static class SensorType
    {
        public enum Priority { Duo, Avanti, SingleMini, SingleSnap, SpringContact, DoubleSnap, Quattro }
        public enum ViewHolder { Sensor, Channel, Muscle, Empty, UnintendedUse }
        public enum ChPriority { Blue, Yellow, Green, Black}
    }
}
