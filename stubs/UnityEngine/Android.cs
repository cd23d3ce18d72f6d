// Stand-in for Unity's Android bridge: the launcher app's side is played by the host, which answers recorded calls and calls receivers back by method name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        /// Every call that reached the Java side, in order: class, method, arguments.
        public static readonly List<(string className, string methodName, object[] args)> calls = new List<(string, string, object[])>();

        /// Host side: the Java side's answer to a call or a static field read (null: the default).
        public static Func<string, string, object[], object> answer;

        private readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        internal static void Reset()
        {
            calls.Clear();
            answer = null;
        }

        private object Send(string methodName, object[] args)
        {
            calls.Add((m_ClassName, methodName, args));
            return answer?.Invoke(m_ClassName, methodName, args);
        }

        private T Convert<T>(object value)
        {
            return value == null ? default : (T)value;
        }

        public void Call(string methodName, params object[] args)
        {
            Send(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Convert<T>(Send(methodName, args));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Send(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Convert<T>(Send(methodName, args));
        }

        public T GetStatic<T>(string fieldName)
        {
            return Convert<T>(answer?.Invoke(m_ClassName, fieldName, new object[0]));
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    /// A C# object handed to Java as an implementation of a Java interface; Java calls its
    /// methods by name.
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface)
        {
        }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            MethodInfo method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null)
            {
                throw new Exception("No such proxy method: " + GetType().Name + "." + methodName);
            }
            return method.Invoke(this, args) as AndroidJavaObject;
        }
    }
}
