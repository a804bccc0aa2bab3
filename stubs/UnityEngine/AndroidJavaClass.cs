// Stand-in for Unity's bridge to the Android Java side (AndroidJavaClass): there is no device, so
// each static call logs the Java call it would make and returns what the device setting Answers
// holds for "class.method" (the type's default when unset).
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AndroidJavaClass
    {
        public static readonly Dictionary<string, object> Answers = new Dictionary<string, object>();
        readonly string mClassName;

        public AndroidJavaClass(string className) { mClassName = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("[Java] " + mClassName + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            CallStatic(methodName, args);
            object answer;
            return Answers.TryGetValue(mClassName + "." + methodName, out answer) ? (T)answer : default(T);
        }
    }
}
