// Stand-in for the Unity engine's Android bridge (AndroidJavaClass, AndroidJavaObject) and for the
// host app's activity, which can't be had here. Every call on a Java class or object prints its
// class, method and arguments; getters answer false or 0. openVideo shows no video and reports it
// watched, as the host app does, through RewardSuccess on the scene object named RewardNode. pay
// starts no purchase and never reports one: billing answers unpaid.
using System;
using System.Linq;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        internal const string Activity = "com.unity3d.player.UnityPlayerActivity";
        readonly string className;
        readonly object[] args;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args;
        }

        T Answer<T>(string methodName, object[] args)
        {
            Console.WriteLine("Android: " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => a is AndroidJavaRunnable ? "runnable" : a)) + ")");
            if (className == Activity && methodName == "openVideo")
            {
                GameObject node = GameObject.Find("RewardNode");
                if (node != null)
                    foreach (MonoBehaviour mb in node.components.OfType<MonoBehaviour>().ToList()) Engine.Call(mb, "RewardSuccess");
            }
            if (methodName == "runOnUiThread" && args.FirstOrDefault() is AndroidJavaRunnable runnable) runnable();
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className) : default;
        }

        public void Call(string methodName, params object[] args) => Answer<object>(methodName, args);
        public T Call<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
        public void CallStatic(string methodName, params object[] args) => Answer<object>(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(methodName, args);

        public T GetStatic<T>(string fieldName) =>
            typeof(T) == typeof(AndroidJavaObject) && fieldName == "currentActivity" ? (T)(object)new AndroidJavaObject(Activity) : default;

        /// <summary>The value it was made with, so a Java string prints its text.</summary>
        public override string ToString() => args.Length > 0 ? string.Join(", ", args) : className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
