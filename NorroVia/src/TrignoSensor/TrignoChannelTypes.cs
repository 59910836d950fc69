namespace NorroVia.TrignoSensor
{
    /// <summary>
    /// Types of transformed Trigno channel data.
    /// </summary>
    public enum TrignoChannelTypes { EMG, ANALOG, RMS, ArithmeticMean, MedianFrequency, ACC, GYRO, MAG, ORIENTATION, ACCURACY, Debug, PitchRollYaw, }
}
