// Stand-in for Unity's Java bridge. There is no Java here: an object stands for the Java class or
// value it was made for, and each call prints "[java] Class.method(args)".
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public readonly string javaName;

        public AndroidJavaObject(string className, params object[] args)
        {
            javaName = className;
        }

        public virtual void Call(string methodName, params object[] args) => Print(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Print(methodName, args);
            return Made<T>(methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            Console.WriteLine($"[java] {javaName}.{fieldName}");
            return Made<T>(fieldName);
        }

        /// <summary>A call typed AndroidJavaObject gives a new object named for what was asked.</summary>
        T Made<T>(string what) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(what) : default;

        void Print(string member, object[] args) =>
            Console.WriteLine($"[java] {javaName}.{member}({string.Join(", ", args.Select(Describe))})");

        static string Describe(object a) => a is AndroidJavaObject j ? j.javaName : a is AndroidJavaProxy p ? p.javaInterface : a?.ToString();
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>A C# object that the Java side calls back through Invoke, by Java method name.</summary>
    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = javaInterface;
        }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Invoke(this, args);
            return null;
        }
    }
}
