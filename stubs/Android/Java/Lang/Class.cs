// Stand-in for java.lang.Class, java.lang.Boolean.TYPE and java.lang.reflect Field/Method (Mono.Android),
// over .NET reflection: a Java member name is looked up as the managed member of exactly that name
// (any visibility); a missing one throws NoSuchFieldException / NoSuchMethodException as Java does.
using System;
using System.Linq;
using System.Reflection;

namespace Java.Lang
{
    public sealed class Class : Object
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public
            | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal Class(Type type)
        {
            Type = type;
        }

        internal Type Type { get; }

        public string Name => Type.FullName;

        public Reflect.Field GetDeclaredField(string name)
        {
            FieldInfo field = Type.GetField(name, Declared);
            return field != null ? new Reflect.Field(field) : throw new NoSuchFieldException(name);
        }

        public Reflect.Method GetDeclaredMethod(string name, params Class[] parameterTypes)
        {
            Type[] types = parameterTypes.Select(c => c.Type).ToArray();
            MethodInfo method = Type.GetMethod(name, Declared, null, types, null);
            return method != null ? new Reflect.Method(method) : throw new NoSuchMethodException(name);
        }

        public override string ToString() => "class " + Name;
    }

    public sealed class Boolean : Object
    {
        public static Class Type { get; } = new Class(typeof(bool));
    }

    public class NoSuchFieldException : System.Exception
    {
        public NoSuchFieldException(string name) : base(name)
        {
        }
    }

    public class NoSuchMethodException : System.Exception
    {
        public NoSuchMethodException(string name) : base(name)
        {
        }
    }
}

namespace Java.Lang.Reflect
{
    public sealed class Field : Java.Lang.Object
    {
        private readonly FieldInfo _field;

        internal Field(FieldInfo field)
        {
            _field = field;
        }

        /// <summary>
        /// Setting this changes nothing, since Get reads private fields either way, whereas Java's
        /// Field.get throws IllegalAccessException on an inaccessible field.
        /// </summary>
        public bool Accessible { get; set; }

        public Java.Lang.Object Get(Java.Lang.Object obj) => (Java.Lang.Object)_field.GetValue(obj);
    }

    public sealed class Method : Java.Lang.Object
    {
        private readonly MethodInfo _method;

        internal Method(MethodInfo method)
        {
            _method = method;
        }

        public Java.Lang.Object Invoke(Java.Lang.Object obj, params Java.Lang.Object[] args)
        {
            object[] values = args.Select((a, i) => Java.Lang.Object.ToManaged(a, _method.GetParameters()[i].ParameterType)).ToArray();
            object result = _method.Invoke(obj, values);
            // A return value that is not a Java.Lang.Object, such as a managed bool, comes back as
            // null, whereas Java's Method.invoke boxes primitive results.
            return result as Java.Lang.Object;
        }
    }
}
