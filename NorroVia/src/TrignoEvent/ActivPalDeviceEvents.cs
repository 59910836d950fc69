/*
 * Event argument types for device-related events. One carries a chosen MusclePair with two muscle
 * names and, optionally, their short forms. The other carries an A5Device and, optionally, a force
 * reading. Values are set in the constructors and only read by handlers, except ForceValue, which
 * stays writable.
 */
using SYMELOR.Com.A5bluetoothlibrary;
using NorroVia.Util;
using System;

namespace NorroVia.TrignoEvent
{
    public class MusclePairEventArgs : EventArgs
    {
        public AppUtils.MusclePair MusclePairSelection { get; private set; }
        public String Muscle1 { get; private set; }
        public String Muscle2 { get; private set; }
        public String MuscleAcronym1 { get; private set; }
        public String MuscleAcronym2 { get; private set; }

        /// <summary>
        /// This overload leaves MuscleAcronym1 and MuscleAcronym2 null, so handlers must cope with
        /// missing short forms.
        /// </summary>
        public MusclePairEventArgs(AppUtils.MusclePair musclePairSelection, String muscle1, String muscle2) : base()
        {
            this.MusclePairSelection = musclePairSelection;
            this.Muscle1 = muscle1;
            this.Muscle2 = muscle2;
        }

        public MusclePairEventArgs(AppUtils.MusclePair musclePairSelection, String muscle1, String muscle2, String mus1, String mus2) : base()
        {
            this.MusclePairSelection = musclePairSelection;
            this.Muscle1 = muscle1;
            this.Muscle2 = muscle2;
            this.MuscleAcronym1 = mus1;
            this.MuscleAcronym2 = mus2;
        }
    }

    public class Activ5DeviceEventArgs : EventArgs
    {
        public A5Device Device { get; private set; }
        /// <summary>
        /// Unlike Device, this has a public setter, so it can change after construction; the
        /// one-argument constructor leaves it at 0.
        /// </summary>
        public int ForceValue { get; set; }

        public Activ5DeviceEventArgs(A5Device a5Device) : base()
        {
            this.Device = a5Device;
        }
        public Activ5DeviceEventArgs(A5Device a5Device, int value) : base()
        {
            this.Device = a5Device;
            this.ForceValue = value;
        }
    }
}
