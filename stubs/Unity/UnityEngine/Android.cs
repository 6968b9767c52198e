// Stands in for Unity's Android bridge: UnityPlayer.currentActivity is Engine.AndroidActivity, Call invokes its public methods by name.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal object target;

        internal AndroidJavaObject() { }
        /// <summary>
        /// The class name and arguments are ignored and no activity is bound, so any Call on this
        /// object throws; Unity creates the Java object.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return (T)Convert(Invoke(methodName, args), typeof(T)); }

        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject { target = Engine.AndroidActivity };
            throw new Exception("AndroidJavaException: java.lang.NoSuchFieldError: " + fieldName);
        }

        object Invoke(string name, object[] args)
        {
            args = args ?? new object[0];
            if (target == null) throw new Exception("AndroidJavaException: no activity for " + name);
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (m.Name != name || ps.Length != args.Length) continue;
                object[] a = new object[args.Length];
                for (int i = 0; i < a.Length; i++) a[i] = Convert(args[i], ps[i].ParameterType);
                try { return m.Invoke(target, a); }
                catch (TargetInvocationException e) { throw e.InnerException; }
            }
            throw new Exception("AndroidJavaException: java.lang.NoSuchMethodError: " + name);
        }

        static object Convert(object v, Type t)
        {
            if (v == null || t.IsInstanceOfType(v)) return v;
            return System.Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Releases nothing, whereas Unity's Dispose frees the Java reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
