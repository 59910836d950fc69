// Stands in for the sensor SDK's utility enums (DelsysAPI.Utils, DelsysAPI.Utils.TrignoBt).
using System;
using System.Security.Cryptography;
using System.Text;

namespace DelsysAPI.Utils
{
    public enum SelectionState
    {
        Available = 0,
        Selected = 1,
        Disconnected = 2,
        Lost = 3
    }

    // Order follows the unit strings the app indexes by value.
    public enum Units
    {
        V = 0,
        G = 1,
        uT = 2,
        dps = 3
    }

    internal static class StableId
    {
        // The same text always gives the same Guid, so sensors keep their ids across scans and runs.
        public static Guid From(string text)
        {
            return new Guid(MD5.HashData(Encoding.UTF8.GetBytes(text)));
        }
    }
}

namespace DelsysAPI.Utils.TrignoBt
{
    public enum EmgOrSimulate
    {
        Emg = 0,
        EMG = 0,
        DataCollection = 2
    }

    public class TrignoBTConfig
    {
        public EmgOrSimulate EOS { get; set; } = EmgOrSimulate.Emg;
    }
}
