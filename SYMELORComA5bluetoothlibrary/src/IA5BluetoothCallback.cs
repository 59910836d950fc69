/*
 * Lets a Java callback object with eight event methods and .NET code call each other through JNI,
 * using Xamarin.Android's Java.Lang.Object machinery. The interface's Register attributes link
 * each managed member to a Java method name, a JNI signature and a static handler getter on the
 * invoker class. When Java calls a managed implementation, the runtime asks that getter for a
 * delegate around the matching static n_ method. That method resolves the managed peer from the
 * raw handles and forwards the call. In the other direction, the invoker wraps a Java object's
 * handle, looks up each Java method ID on first use, and calls it through JNIEnv.
 */
using System;
using Android.Runtime;

namespace SYMELOR.Com.A5bluetoothlibrary {
	/// <summary>
	/// The empty signature marks this registration as a type rather than a method. The third
	/// argument names the class the runtime uses when a Java object of this interface has no
	/// managed peer and must be exposed as IA5BluetoothCallback.
	/// </summary>
	[global::Android.Runtime.Register ("a5/com/a5bluetoothlibrary/A5BluetoothCallback", "", "SYMELOR.Com.A5bluetoothlibrary.IA5BluetoothCallbackInvoker")]
	public interface IA5BluetoothCallback : IJavaObject {

		/// <summary>
		/// Each member's Register holds the Java method name, its JNI signature ("()V" takes
		/// nothing and returns void) and "getter:type, assembly" for finding the native handler.
		/// Renaming a member without updating these strings stops Java calls from reaching it.
		/// </summary>
		[global::Android.Runtime.Register ("bluetoothIsSwitchedOff", "()V", "GetBluetoothIsSwitchedOffHandler:SYMELOR.Com.A5bluetoothlibrary.IA5BluetoothCallbackInvoker, ExportAAR")]
		void BluetoothIsSwitchedOff ();

		/// <summary>
		/// The descriptor "La5/com/a5bluetoothlibrary/A5Device;" means one reference argument of
		/// that Java class, which arrives here as the bound A5Device type.
		/// </summary>
		[global::Android.Runtime.Register ("deviceConnected", "(La5/com/a5bluetoothlibrary/A5Device;)V", "GetDeviceConnected_La5_com_a5bluetoothlibrary_A5Device_Handler:SYMELOR.Com.A5bluetoothlibrary.IA5BluetoothCallbackInvoker, ExportAAR")]
		void DeviceConnected (A5Device p0);

		[global::Android.Runtime.Register ("deviceDisconnected", "(La5/com/a5bluetoothlibrary/A5Device;)V", "GetDeviceDisconnected_La5_com_a5bluetoothlibrary_A5Device_Handler:SYMELOR.Com.A5bluetoothlibrary.IA5BluetoothCallbackInvoker, ExportAAR")]
		void DeviceDisconnected (A5Device p0);

		[global::Android.Runtime.Register ("deviceFound", "(La5/com/a5bluetoothlibrary/A5Device;)V", "GetDeviceFound_La5_com_a5bluetoothlibrary_A5Device_Handler:SYMELOR.Com.A5bluetoothlibrary.IA5BluetoothCallbackInvoker, ExportAAR")]
		void DeviceFound (A5Device p0);

		/// <summary>
		/// The trailing "I" in the signature is a Java int and matches the C# int p1. The invoker
		/// passes the two arguments in this same order.
		/// </summary>
		[global::Android.Runtime.Register ("didReceiveIsometric", "(La5/com/a5bluetoothlibrary/A5Device;I)V", "GetDidReceiveIsometric_La5_com_a5bluetoothlibrary_A5Device_IHandler:SYMELOR.Com.A5bluetoothlibrary.IA5BluetoothCallbackInvoker, ExportAAR")]
		void DidReceiveIsometric (A5Device p0, int p1);

		[global::Android.Runtime.Register ("on133Error", "()V", "GetOn133ErrorHandler:SYMELOR.Com.A5bluetoothlibrary.IA5BluetoothCallbackInvoker, ExportAAR")]
		void On133Error ();

		/// <summary>
		/// The second argument is java.lang.String, which the invoker converts to and from a
		/// managed string in both directions.
		/// </summary>
		[global::Android.Runtime.Register ("onWriteCompleted", "(La5/com/a5bluetoothlibrary/A5Device;Ljava/lang/String;)V", "GetOnWriteCompleted_La5_com_a5bluetoothlibrary_A5Device_Ljava_lang_String_Handler:SYMELOR.Com.A5bluetoothlibrary.IA5BluetoothCallbackInvoker, ExportAAR")]
		void OnWriteCompleted (A5Device p0, string p1);

		[global::Android.Runtime.Register ("searchCompleted", "()V", "GetSearchCompletedHandler:SYMELOR.Com.A5bluetoothlibrary.IA5BluetoothCallbackInvoker, ExportAAR")]
		void SearchCompleted ();

	}

	/// <summary>
	/// DoNotGenerateAcw=true means no Java callable wrapper is produced for this class. It only
	/// wraps Java instances that already exist and never serves as a Java-side implementation
	/// itself.
	/// </summary>
	[global::Android.Runtime.Register ("a5/com/a5bluetoothlibrary/A5BluetoothCallback", DoNotGenerateAcw=true)]
	internal class IA5BluetoothCallbackInvoker : global::Java.Lang.Object, IA5BluetoothCallback {

		/// <summary>
		/// Static class reference, resolved once when the type is initialised and used only by
		/// Validate for the instance check. It is never released.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("a5/com/a5bluetoothlibrary/A5BluetoothCallback");
		/// <summary>
		/// Global reference to the runtime class of the wrapped object, which can be any
		/// implementing class. All method IDs are looked up against it, and Dispose releases it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// The Java.Lang.Object base uses these two overrides to decide which Java class and
		/// managed type its own JNI calls start from for this wrapper.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IA5BluetoothCallbackInvoker); }
		}

		/// <summary>
		/// Delegates to Java.Lang.Object.GetObject, which returns the existing managed peer for the
		/// handle when one exists and otherwise builds a wrapper. transfer decides whether the
		/// reference passed in is taken over.
		/// </summary>
		public static IA5BluetoothCallback GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IA5BluetoothCallback> (handle, transfer);
		}

		/// <summary>
		/// Called from the constructor's base-argument list, so the check runs before the base
		/// class takes the handle. A handle whose object does not implement the Java interface
		/// throws InvalidCastException naming both classes.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "a5.com.a5bluetoothlibrary.A5BluetoothCallback"));
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference at most once; zeroing it afterwards makes a second
		/// Dispose skip the delete. The base class then releases the instance handle.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// GetObjectClass returns a local reference, which is valid only within the current JNI
		/// frame. It is promoted to a global reference so later calls on other frames can use it,
		/// then the local one is freed so local references do not pile up.
		/// </summary>
		public IA5BluetoothCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// The delegate is cached statically, so each handler is built lazily on first request and
		/// then reused for every implementing type.
		/// </summary>
		static Delegate cb_bluetoothIsSwitchedOff;
#pragma warning disable 0169
		/// <summary>
		/// The runtime calls this getter, named in the interface's Register attribute, when binding
		/// Java native methods to a managed implementation. CreateDelegate wraps the static method
		/// so that it can be invoked from native code.
		/// </summary>
		static Delegate GetBluetoothIsSwitchedOffHandler ()
		{
			if (cb_bluetoothIsSwitchedOff == null)
				cb_bluetoothIsSwitchedOff = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_BluetoothIsSwitchedOff);
			return cb_bluetoothIsSwitchedOff;
		}

		/// <summary>
		/// Every JNI native entry point receives the JNI environment and the Java 'this' first.
		/// DoNotTransfer leaves ownership of the reference with the Java caller, because the local
		/// reference belongs to the caller's frame.
		/// </summary>
		static void n_BluetoothIsSwitchedOff (IntPtr jnienv, IntPtr native__this)
		{
			global::SYMELOR.Com.A5bluetoothlibrary.IA5BluetoothCallback __this = global::Java.Lang.Object.GetObject<global::SYMELOR.Com.A5bluetoothlibrary.IA5BluetoothCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.BluetoothIsSwitchedOff ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache per instance; IntPtr.Zero means it has not been looked up yet. The
		/// lookup goes through class_ref, so it finds the method on the object's actual class.
		/// </summary>
		IntPtr id_bluetoothIsSwitchedOff;
		public void BluetoothIsSwitchedOff ()
		{
			if (id_bluetoothIsSwitchedOff == IntPtr.Zero)
				id_bluetoothIsSwitchedOff = JNIEnv.GetMethodID (class_ref, "bluetoothIsSwitchedOff", "()V");
			// With no arguments, the call uses the CallVoidMethod overload without an argument
			// array.
			JNIEnv.CallVoidMethod  (Handle, id_bluetoothIsSwitchedOff);
		}

		static Delegate cb_deviceConnected_La5_com_a5bluetoothlibrary_A5Device_;
#pragma warning disable 0169
		static Delegate GetDeviceConnected_La5_com_a5bluetoothlibrary_A5Device_Handler ()
		{
			if (cb_deviceConnected_La5_com_a5bluetoothlibrary_A5Device_ == null)
				cb_deviceConnected_La5_com_a5bluetoothlibrary_A5Device_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_DeviceConnected_La5_com_a5bluetoothlibrary_A5Device_);
			return cb_deviceConnected_La5_com_a5bluetoothlibrary_A5Device_;
		}

		/// <summary>
		/// The device handle is wrapped without taking ownership, just like the 'this' handle,
		/// before being passed to the managed implementation.
		/// </summary>
		static void n_DeviceConnected_La5_com_a5bluetoothlibrary_A5Device_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::SYMELOR.Com.A5bluetoothlibrary.IA5BluetoothCallback __this = global::Java.Lang.Object.GetObject<global::SYMELOR.Com.A5bluetoothlibrary.IA5BluetoothCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::SYMELOR.Com.A5bluetoothlibrary.A5Device p0 = global::Java.Lang.Object.GetObject<global::SYMELOR.Com.A5bluetoothlibrary.A5Device> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.DeviceConnected (p0);
		}
#pragma warning restore 0169

		IntPtr id_deviceConnected_La5_com_a5bluetoothlibrary_A5Device_;
		public unsafe void DeviceConnected (global::SYMELOR.Com.A5bluetoothlibrary.A5Device p0)
		{
			if (id_deviceConnected_La5_com_a5bluetoothlibrary_A5Device_ == IntPtr.Zero)
				id_deviceConnected_La5_com_a5bluetoothlibrary_A5Device_ = JNIEnv.GetMethodID (class_ref, "deviceConnected", "(La5/com/a5bluetoothlibrary/A5Device;)V");
			// stackalloc gives a one-slot JValue array that lives only until the method returns,
			// which is why the method is unsafe. The array length must equal the number of
			// parameters in the JNI signature.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_deviceConnected_La5_com_a5bluetoothlibrary_A5Device_, __args);
		}

		static Delegate cb_deviceDisconnected_La5_com_a5bluetoothlibrary_A5Device_;
#pragma warning disable 0169
		static Delegate GetDeviceDisconnected_La5_com_a5bluetoothlibrary_A5Device_Handler ()
		{
			if (cb_deviceDisconnected_La5_com_a5bluetoothlibrary_A5Device_ == null)
				cb_deviceDisconnected_La5_com_a5bluetoothlibrary_A5Device_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_DeviceDisconnected_La5_com_a5bluetoothlibrary_A5Device_);
			return cb_deviceDisconnected_La5_com_a5bluetoothlibrary_A5Device_;
		}

		/// <summary>
		/// Same path as DeviceConnected: both handles are resolved to managed objects, then the
		/// call is forwarded.
		/// </summary>
		static void n_DeviceDisconnected_La5_com_a5bluetoothlibrary_A5Device_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::SYMELOR.Com.A5bluetoothlibrary.IA5BluetoothCallback __this = global::Java.Lang.Object.GetObject<global::SYMELOR.Com.A5bluetoothlibrary.IA5BluetoothCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::SYMELOR.Com.A5bluetoothlibrary.A5Device p0 = global::Java.Lang.Object.GetObject<global::SYMELOR.Com.A5bluetoothlibrary.A5Device> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.DeviceDisconnected (p0);
		}
#pragma warning restore 0169

		IntPtr id_deviceDisconnected_La5_com_a5bluetoothlibrary_A5Device_;
		public unsafe void DeviceDisconnected (global::SYMELOR.Com.A5bluetoothlibrary.A5Device p0)
		{
			if (id_deviceDisconnected_La5_com_a5bluetoothlibrary_A5Device_ == IntPtr.Zero)
				id_deviceDisconnected_La5_com_a5bluetoothlibrary_A5Device_ = JNIEnv.GetMethodID (class_ref, "deviceDisconnected", "(La5/com/a5bluetoothlibrary/A5Device;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_deviceDisconnected_La5_com_a5bluetoothlibrary_A5Device_, __args);
		}

		static Delegate cb_deviceFound_La5_com_a5bluetoothlibrary_A5Device_;
#pragma warning disable 0169
		static Delegate GetDeviceFound_La5_com_a5bluetoothlibrary_A5Device_Handler ()
		{
			if (cb_deviceFound_La5_com_a5bluetoothlibrary_A5Device_ == null)
				cb_deviceFound_La5_com_a5bluetoothlibrary_A5Device_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_DeviceFound_La5_com_a5bluetoothlibrary_A5Device_);
			return cb_deviceFound_La5_com_a5bluetoothlibrary_A5Device_;
		}

		/// <summary>
		/// Same path: the device handle is wrapped without taking ownership and handed to
		/// DeviceFound.
		/// </summary>
		static void n_DeviceFound_La5_com_a5bluetoothlibrary_A5Device_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::SYMELOR.Com.A5bluetoothlibrary.IA5BluetoothCallback __this = global::Java.Lang.Object.GetObject<global::SYMELOR.Com.A5bluetoothlibrary.IA5BluetoothCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::SYMELOR.Com.A5bluetoothlibrary.A5Device p0 = global::Java.Lang.Object.GetObject<global::SYMELOR.Com.A5bluetoothlibrary.A5Device> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.DeviceFound (p0);
		}
#pragma warning restore 0169

		IntPtr id_deviceFound_La5_com_a5bluetoothlibrary_A5Device_;
		public unsafe void DeviceFound (global::SYMELOR.Com.A5bluetoothlibrary.A5Device p0)
		{
			if (id_deviceFound_La5_com_a5bluetoothlibrary_A5Device_ == IntPtr.Zero)
				id_deviceFound_La5_com_a5bluetoothlibrary_A5Device_ = JNIEnv.GetMethodID (class_ref, "deviceFound", "(La5/com/a5bluetoothlibrary/A5Device;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_deviceFound_La5_com_a5bluetoothlibrary_A5Device_, __args);
		}

		static Delegate cb_didReceiveIsometric_La5_com_a5bluetoothlibrary_A5Device_I;
#pragma warning disable 0169
		static Delegate GetDidReceiveIsometric_La5_com_a5bluetoothlibrary_A5Device_IHandler ()
		{
			if (cb_didReceiveIsometric_La5_com_a5bluetoothlibrary_A5Device_I == null)
				cb_didReceiveIsometric_La5_com_a5bluetoothlibrary_A5Device_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_DidReceiveIsometric_La5_com_a5bluetoothlibrary_A5Device_I);
			return cb_didReceiveIsometric_La5_com_a5bluetoothlibrary_A5Device_I;
		}

		/// <summary>
		/// The int arrives as a plain value, so it needs no conversion. Only the device handle is
		/// wrapped.
		/// </summary>
		static void n_DidReceiveIsometric_La5_com_a5bluetoothlibrary_A5Device_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			global::SYMELOR.Com.A5bluetoothlibrary.IA5BluetoothCallback __this = global::Java.Lang.Object.GetObject<global::SYMELOR.Com.A5bluetoothlibrary.IA5BluetoothCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::SYMELOR.Com.A5bluetoothlibrary.A5Device p0 = global::Java.Lang.Object.GetObject<global::SYMELOR.Com.A5bluetoothlibrary.A5Device> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.DidReceiveIsometric (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_didReceiveIsometric_La5_com_a5bluetoothlibrary_A5Device_I;
		public unsafe void DidReceiveIsometric (global::SYMELOR.Com.A5bluetoothlibrary.A5Device p0, int p1)
		{
			if (id_didReceiveIsometric_La5_com_a5bluetoothlibrary_A5Device_I == IntPtr.Zero)
				id_didReceiveIsometric_La5_com_a5bluetoothlibrary_A5Device_I = JNIEnv.GetMethodID (class_ref, "didReceiveIsometric", "(La5/com/a5bluetoothlibrary/A5Device;I)V");
			// Slot 0 holds the device and slot 1 holds the int. This order has to match
			// "(La5/com/a5bluetoothlibrary/A5Device;I)V", or Java will read the arguments wrongly.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod (Handle, id_didReceiveIsometric_La5_com_a5bluetoothlibrary_A5Device_I, __args);
		}

		static Delegate cb_on133Error;
#pragma warning disable 0169
		static Delegate GetOn133ErrorHandler ()
		{
			if (cb_on133Error == null)
				cb_on133Error = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_On133Error);
			return cb_on133Error;
		}

		/// <summary>
		/// Takes no arguments beyond the JNI pair, so only the 'this' handle is resolved before
		/// forwarding.
		/// </summary>
		static void n_On133Error (IntPtr jnienv, IntPtr native__this)
		{
			global::SYMELOR.Com.A5bluetoothlibrary.IA5BluetoothCallback __this = global::Java.Lang.Object.GetObject<global::SYMELOR.Com.A5bluetoothlibrary.IA5BluetoothCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.On133Error ();
		}
#pragma warning restore 0169

		IntPtr id_on133Error;
		public void On133Error ()
		{
			if (id_on133Error == IntPtr.Zero)
				id_on133Error = JNIEnv.GetMethodID (class_ref, "on133Error", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_on133Error);
		}

		static Delegate cb_onWriteCompleted_La5_com_a5bluetoothlibrary_A5Device_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnWriteCompleted_La5_com_a5bluetoothlibrary_A5Device_Ljava_lang_String_Handler ()
		{
			if (cb_onWriteCompleted_La5_com_a5bluetoothlibrary_A5Device_Ljava_lang_String_ == null)
				cb_onWriteCompleted_La5_com_a5bluetoothlibrary_A5Device_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnWriteCompleted_La5_com_a5bluetoothlibrary_A5Device_Ljava_lang_String_);
			return cb_onWriteCompleted_La5_com_a5bluetoothlibrary_A5Device_Ljava_lang_String_;
		}

		static void n_OnWriteCompleted_La5_com_a5bluetoothlibrary_A5Device_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::SYMELOR.Com.A5bluetoothlibrary.IA5BluetoothCallback __this = global::Java.Lang.Object.GetObject<global::SYMELOR.Com.A5bluetoothlibrary.IA5BluetoothCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::SYMELOR.Com.A5bluetoothlibrary.A5Device p0 = global::Java.Lang.Object.GetObject<global::SYMELOR.Com.A5bluetoothlibrary.A5Device> (native_p0, JniHandleOwnership.DoNotTransfer);
			// GetString copies the Java string into a new managed string. The Java reference stays
			// owned by the caller.
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnWriteCompleted (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_onWriteCompleted_La5_com_a5bluetoothlibrary_A5Device_Ljava_lang_String_;
		public unsafe void OnWriteCompleted (global::SYMELOR.Com.A5bluetoothlibrary.A5Device p0, string p1)
		{
			if (id_onWriteCompleted_La5_com_a5bluetoothlibrary_A5Device_Ljava_lang_String_ == IntPtr.Zero)
				id_onWriteCompleted_La5_com_a5bluetoothlibrary_A5Device_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onWriteCompleted", "(La5/com/a5bluetoothlibrary/A5Device;Ljava/lang/String;)V");
			// NewString creates a local Java string reference. It has to stay alive during
			// CallVoidMethod and is freed right afterwards, so repeated calls on one thread do not
			// fill the local reference table.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			JNIEnv.CallVoidMethod (Handle, id_onWriteCompleted_La5_com_a5bluetoothlibrary_A5Device_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p1);
		}

		static Delegate cb_searchCompleted;
#pragma warning disable 0169
		static Delegate GetSearchCompletedHandler ()
		{
			if (cb_searchCompleted == null)
				cb_searchCompleted = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SearchCompleted);
			return cb_searchCompleted;
		}

		/// <summary>
		/// Resolves the managed peer and forwards the no-argument event.
		/// </summary>
		static void n_SearchCompleted (IntPtr jnienv, IntPtr native__this)
		{
			global::SYMELOR.Com.A5bluetoothlibrary.IA5BluetoothCallback __this = global::Java.Lang.Object.GetObject<global::SYMELOR.Com.A5bluetoothlibrary.IA5BluetoothCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SearchCompleted ();
		}
#pragma warning restore 0169

		IntPtr id_searchCompleted;
		public void SearchCompleted ()
		{
			// Lazy lookup, like the other methods: the first call on this instance resolves
			// "searchCompleted" with signature "()V", and later calls reuse the cached ID.
			if (id_searchCompleted == IntPtr.Zero)
				id_searchCompleted = JNIEnv.GetMethodID (class_ref, "searchCompleted", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_searchCompleted);
		}

	}
}
