// Stand-in for the Unity engine's Android Java bridge: Java classes are small C# classes in stubs/Android/JavaSide.cs, reached by reflection.
using System;
using System.Reflection;
using JavaSide;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Wraps an object of the Java side (or a plain value such as a string) together with its
    /// Java class. Calls are found by method name and argument count.
    /// </summary>
    public class AndroidJavaObject
    {
        protected string javaClassName;
        protected Type javaType;
        protected object instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            javaClassName = className;
            javaType = FindClass(className);
            object[] values = Unwrap(args);
            ConstructorInfo constructor = null;
            // Takes the first constructor whose parameter count and types fit, found by .NET
            // reflection; Unity instead creates the Java object through JNI, choosing the overload
            // by a signature built from the argument types.
            foreach (ConstructorInfo candidate in javaType.GetConstructors())
            {
                if (Accepts(candidate.GetParameters(), values))
                {
                    constructor = candidate;
                    break;
                }
            }
            if (constructor == null)
            {
                throw new AndroidJavaException("No constructor of " + className + " takes " + values.Length + " arguments");
            }
            instance = constructor.Invoke(Convert(constructor.GetParameters(), values));
            // A Java string is handled as the plain string it holds.
            JavaString javaString = instance as JavaString;
            if (javaString != null)
            {
                instance = javaString.value;
            }
        }

        protected AndroidJavaObject(string className, Type type, object value)
        {
            javaClassName = className;
            javaType = type;
            instance = value;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args, instance == null);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Wrap<T>(Invoke(methodName, args, instance == null));
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Wrap<T>(Invoke(methodName, args, true));
        }

        public T GetStatic<T>(string fieldName)
        {
            FieldInfo field = javaType.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (field != null)
            {
                return Wrap<T>(field.GetValue(null));
            }
            throw new AndroidJavaException("No static field " + fieldName + " in " + javaClassName);
        }

        protected static Type FindClass(string className)
        {
            Type type = JavaClasses.Find(className);
            if (type == null)
            {
                throw new AndroidJavaException("Java class not found: " + className);
            }
            return type;
        }

        object Invoke(string methodName, object[] args, bool isStatic)
        {
            object[] values = Unwrap(args);
            BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            Type type = isStatic || instance == null ? javaType : instance.GetType();
            foreach (MethodInfo method in type.GetMethods(flags))
            {
                // The first public method with this name whose parameters fit is called by
                // reflection, where Unity calls the Java method through JNI.
                if (method.Name == methodName && Accepts(method.GetParameters(), values))
                {
                    return method.Invoke(isStatic ? null : instance, Convert(method.GetParameters(), values));
                }
            }
            throw new AndroidJavaException("No method " + methodName + " with " + values.Length + " arguments in " + javaClassName);
        }

        static object[] Unwrap(object[] args)
        {
            if (args == null)
            {
                return new object[0];
            }
            object[] values = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                AndroidJavaObject wrapped = args[i] as AndroidJavaObject;
                values[i] = wrapped != null ? wrapped.instance : args[i];
            }
            return values;
        }

        static bool Accepts(ParameterInfo[] parameters, object[] values)
        {
            if (parameters.Length != values.Length)
            {
                return false;
            }
            for (int i = 0; i < parameters.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                if (values[i] == null)
                {
                    if (type.IsValueType)
                    {
                        return false;
                    }
                }
                else if (!type.IsInstanceOfType(values[i]) && !(type.IsPrimitive && values[i] is IConvertible))
                {
                    return false;
                }
            }
            return true;
        }

        static object[] Convert(ParameterInfo[] parameters, object[] values)
        {
            object[] converted = new object[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                converted[i] = values[i] != null && type.IsPrimitive && !type.IsInstanceOfType(values[i])
                    ? System.Convert.ChangeType(values[i], type)
                    : values[i];
            }
            return converted;
        }

        static T Wrap<T>(object result)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                if (result == null)
                {
                    return default(T);
                }
                AndroidJavaObject wrapped = result as AndroidJavaObject;
                if (wrapped == null)
                {
                    wrapped = new AndroidJavaObject(JavaClasses.NameOf(result), result.GetType(), result);
                }
                return (T)(object)wrapped;
            }
            if (result == null)
            {
                return default(T);
            }
            if (result is T)
            {
                return (T)result;
            }
            return (T)System.Convert.ChangeType(result, typeof(T));
        }
    }

    /// <summary>
    /// A Java class: its static fields and methods.
    /// </summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, FindClass(className), null)
        {
        }
    }
}
