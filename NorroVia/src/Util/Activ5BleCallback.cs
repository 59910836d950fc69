/*
 * Turns the Bluetooth library's callbacks into .NET events. Each callback it handles raises one
 * public event, and device callbacks wrap the device in Activ5DeviceEventArgs. The isometric
 * callback also passes its integer reading. Listeners must subscribe before the library calls
 * back, because a callback that arrives while an event has no subscribers is dropped. Deriving
 * from Java.Lang.Object lets an instance be handed to the Java-side library as its callback
 * target.
 */
using System;

using Android.Runtime;
using SYMELOR.Com.A5bluetoothlibrary;
using NorroVia.TrignoEvent;


namespace NorroVia.Util
{
    public class Activ5BleCallback : Java.Lang.Object, IA5BluetoothCallback, IJavaObject, IDisposable
    {
        public event EventHandler<Activ5DeviceEventArgs> mDeviceFound;
        public event EventHandler mSearchCompleted;
        public event EventHandler<Activ5DeviceEventArgs> mDeviceConnected;
        public event EventHandler<Activ5DeviceEventArgs> mDeviceDisconnected;
        /// <summary>
        /// Search-completed and 133-error notifications carry plain EventArgs, so listeners get no
        /// device for them.
        /// </summary>
        public event EventHandler mOn133Error;
        public event EventHandler<Activ5DeviceEventArgs> mDidReceiveIsometric;


        

        /// <summary>
        /// The switch-off and write-completed callbacks do nothing here; Dispose releases the Java peer.
        /// </summary>
        public void BluetoothIsSwitchedOff()
        {
            
        }

        public void DeviceConnected(A5Device device)
        {

            mDeviceConnected?.Invoke(this, new Activ5DeviceEventArgs(device));
        }

        public void DeviceDisconnected(A5Device device)
        {
            mDeviceDisconnected?.Invoke(this, new Activ5DeviceEventArgs(device));
        }

        public void DeviceFound(A5Device device)
        {
            mDeviceFound?.Invoke(this, new Activ5DeviceEventArgs(device));
        }

        /// <summary>
        /// The reading is passed to listeners unchanged, with no scaling or filtering.
        /// </summary>
        public void DidReceiveIsometric(A5Device device, int value)
        {
            mDidReceiveIsometric?.Invoke(this, new Activ5DeviceEventArgs(device, value));
        }

        public void Dispose()
        {
            base.Dispose();
        }

        public void On133Error()
        {
            mOn133Error?.Invoke(this, new EventArgs());
        }

        public void OnWriteCompleted(A5Device device, string value)
        {
            
        }

        public void SearchCompleted()
        {
            mSearchCompleted?.Invoke(this, new EventArgs());
        }
    }
}
