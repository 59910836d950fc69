/*
 * Contract for fragments that can relink a sensor and expose an MVC flag.
 */
using Android.OS;

namespace NorroVia.TrignoInterface
{
    internal interface IMvcFragment
    {
        void RelinkSensor();

        bool mMvcFlag { get; set; }
    }
}
