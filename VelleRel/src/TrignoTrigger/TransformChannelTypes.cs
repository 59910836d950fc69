/*
 * Lists the channel kinds that can be selected, from EMG and RMS through FSR, analog adapter,
 * accelerometer, gyroscope, magnetometer and orientation outputs. Each member pairs a display name
 * in Description with marker attributes from VelleRel.TrignoAttribute, so a caller can filter
 * members by sensor family or channel group.
 */
using System;
using System.ComponentModel;
using VelleRel.TrignoAttribute;

namespace VelleRel.TrignoTrigger
{
    /// <summary>
    /// Values are implicit and start at EMG = 0, so inserting or reordering members shifts every
    /// later value. Attributes mark which sensor families offer each channel, and Description holds
    /// the display name.
    /// </summary>
    [Serializable]
    public enum TransformChannelTypes
    {
        // EMG and/or RMS
        [DummyAttribute]
        [Description("EMG")]
        EMG = 0,
        /// <summary>
        /// RMS is 1 and carries the Avanti and Rms markers, while EMG carries only the Dummy
        /// marker.
        /// </summary>
        [AvantiAttribute]
        [RmsAttribute]
        [Description("EMG RMS")]
        RMS,
        /// <summary>
        /// Only channels A and B carry the DoubleMini marker; C and D are Quattro only.
        /// </summary>
        [QuattroAttribute]
        [DoubleMiniAttribute]
        [RmsAttribute]
        [Description("EMG.A RMS")]
        RMS_1,
        [QuattroAttribute]
        [DoubleMiniAttribute]
        [RmsAttribute]
        [Description("EMG.B RMS")]
        RMS_2,
        /// <summary>
        /// RMS_3 is 4 and RMS_4 is 5; both have the Quattro and Rms markers but no DoubleMini
        /// marker.
        /// </summary>
        [QuattroAttribute]
        [RmsAttribute]
        [Description("EMG.C RMS")]
        RMS_3,
        [QuattroAttribute]
        [RmsAttribute]
        [Description("EMG.D RMS")]
        RMS_4,
        /// <summary>
        /// FSR_1 to FSR_4 take values 6 to 9 and carry only the FSR marker, with no Rms marker,
        /// even though their display names end in RMS.
        /// </summary>
        [FSRAttribute]
        [Description("FSR.A RMS")]
        FSR_1,
        [FSRAttribute]
        [Description("FSR.B RMS")]
        FSR_2,
        [FSRAttribute]
        [Description("FSR.C RMS")]
        FSR_3,
        [FSRAttribute]
        [Description("FSR.D RMS")]
        FSR_4,
        /// <summary>
        /// Analog_1 to Analog_4 take values 10 to 13 and likewise carry no Rms marker.
        /// </summary>
        [AnalogAdapterAttribute]
        [Description("Analog.A RMS")]
        Analog_1,
        [AnalogAdapterAttribute]
        [Description("Analog.B RMS")]
        Analog_2,
        [AnalogAdapterAttribute]
        [Description("Analog.C RMS")]
        Analog_3,
        [AnalogAdapterAttribute]
        [Description("Analog.D RMS")]
        Analog_4,

        // Accelerometer
        [AvantiAttribute]
        [QuattroAttribute]
        [DoubleMiniAttribute]
        [FSRAttribute]
        [AnalogAdapterAttribute]
        [AccAttribute]
        [Description("Acc-X")]
        ACC_X,
        /// <summary>
        /// ACC_Y is 15; each accelerometer and gyroscope member carries all five family markers
        /// plus its Acc or Gyro marker.
        /// </summary>
        [AvantiAttribute]
        [QuattroAttribute]
        [DoubleMiniAttribute]
        [FSRAttribute]
        [AnalogAdapterAttribute]
        [AccAttribute]
        [Description("Acc-Y")]
        ACC_Y,
        [AvantiAttribute]
        [QuattroAttribute]
        [DoubleMiniAttribute]
        [FSRAttribute]
        [AnalogAdapterAttribute]
        [AccAttribute]
        [Description("Acc-Z")]
        ACC_Z,

        // Gyroscope
        [AvantiAttribute]
        [QuattroAttribute]
        [DoubleMiniAttribute]
        [FSRAttribute]
        [AnalogAdapterAttribute]
        [GyroAttribute]
        [Description("Gyro-X")]
        Gyro_X,
        /// <summary>
        /// Gyro_Y is 18, between Gyro_X at 17 and Gyro_Z at 19.
        /// </summary>
        [AvantiAttribute]
        [QuattroAttribute]
        [DoubleMiniAttribute]
        [FSRAttribute]
        [AnalogAdapterAttribute]
        [GyroAttribute]
        [Description("Gyro-Y")]
        Gyro_Y,
        [AvantiAttribute]
        [QuattroAttribute]
        [DoubleMiniAttribute]
        [FSRAttribute]
        [AnalogAdapterAttribute]
        [GyroAttribute]
        [Description("Gyro-Z")]
        Gyro_Z,

        // Magnetometer
        [DummyAttribute]
        [Description("Mag-X")]
        Mag_X,
        /// <summary>
        /// Magnetometer members take values 20 to 22 and, like EMG, carry only the Dummy marker and
        /// no family marker.
        /// </summary>
        [DummyAttribute]
        [Description("Mag-Y")]
        Mag_Y,
        [DummyAttribute]
        [Description("Mag-Z")]
        Mag_Z,

        // Orientation
        [DummyAttribute]
        [Description("Quat-W")]
        Quat_W,
        /// <summary>
        /// Quat_X is 24; orientation members span 23 to 27 and are also marked only with Dummy.
        /// </summary>
        [DummyAttribute]
        [Description("Quat-X")]
        Quat_X,
        [DummyAttribute]
        [Description("Quat-Y")]
        Quat_Y,
        [DummyAttribute]
        [Description("Quat-Z")]
        Quat_Z,
        /// <summary>
        /// Quat_Accuracy is 27, the highest value in the enum.
        /// </summary>
        [DummyAttribute]
        [Description("Quat-Accuracy")]
        Quat_Accuracy,
    }
}
