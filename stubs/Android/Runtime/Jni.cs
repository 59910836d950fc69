// Stand-in for the JNI layer of Mono.Android (Android.Runtime): there is no Java VM here, so every call throws.
using System;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        /// <summary>
        /// Only DoNotTransfer is defined here; Mono.Android also has TransferLocalRef and
        /// TransferGlobalRef.
        /// </summary>
        DoNotTransfer = 0
    }

    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor
        | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public RegisterAttribute(string name, string signature, string connector)
        {
            Name = name;
            Signature = signature;
            Connector = connector;
        }

        public string Name { get; }
        public string Signature { get; set; }
        public string Connector { get; set; }
        public bool DoNotGenerateAcw { get; set; }
    }

    public struct JValue
    {
        public JValue(int value)
        {
            Value = value;
        }

        public JValue(IntPtr value)
        {
            Value = (long)value;
        }

        public JValue(IJavaObject value)
        {
            Value = value == null ? 0 : (long)value.Handle;
        }

        public long Value { get; }
    }

    public static class JNIEnv
    {
        internal static NotSupportedException NoVm()
        {
            return new NotSupportedException("no Java VM");
        }

        public static IntPtr FindClass(string name) => throw NoVm();
        public static bool IsInstanceOf(IntPtr handle, IntPtr classRef) => throw NoVm();
        public static string GetClassNameFromInstance(IntPtr handle) => throw NoVm();
        public static IntPtr GetObjectClass(IntPtr handle) => throw NoVm();
        public static IntPtr NewGlobalRef(IntPtr handle) => throw NoVm();
        public static void DeleteGlobalRef(IntPtr handle) => throw NoVm();
        public static void DeleteLocalRef(IntPtr handle) => throw NoVm();
        public static IntPtr GetMethodID(IntPtr classRef, string name, string signature) => throw NoVm();
        public static void CallVoidMethod(IntPtr handle, IntPtr methodId) => throw NoVm();
        public static unsafe void CallVoidMethod(IntPtr handle, IntPtr methodId, JValue* args) => throw NoVm();
        public static string GetString(IntPtr handle, JniHandleOwnership transfer) => throw NoVm();
        public static IntPtr NewString(string text) => throw NoVm();
    }

    public static class JNINativeWrapper
    {
        public static Delegate CreateDelegate(Delegate dlg) => throw JNIEnv.NoVm();
    }

    public static class Extensions
    {
        // Without a VM a cast is a plain managed cast.
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            return (TResult)instance;
        }
    }

    // The app's resource designer calls this from static constructors; ids here are already final.
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
