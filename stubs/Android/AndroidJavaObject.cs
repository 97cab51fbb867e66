// Stand-in for Unity's Android JNI bridge (AndroidJavaObject, AndroidJavaClass): no device here, each call is logged and kept in Calls; results are default values or new stand-in Java objects.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public static readonly List<string> Calls = new List<string>();
        protected string m_ClassName;

        protected AndroidJavaObject() { }

        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; Log("new", args); }

        string Log(string member, object[] args)
        {
            string call = m_ClassName + "." + member + "(" + string.Join(", ", args) + ")";
            Calls.Add(call);
            Debug.Log("[Android] " + call);
            return call;
        }

        /// <summary>
        /// Unlike Unity, which returns the Java call's real result, this stub gives default(T), or
        /// for AndroidJavaObject a new object named after the call.
        /// </summary>
        static T Result<T>(string call) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject { m_ClassName = call } : default(T); }

        public void Call(string methodName, params object[] args) { Log(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Result<T>(Log(methodName, args)); }
        public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(Log(methodName, args)); }
        public T GetStatic<T>(string fieldName) { return Result<T>(Log(fieldName, new object[0])); }

        public override string ToString() { return m_ClassName; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { m_ClassName = className; }
    }
}
