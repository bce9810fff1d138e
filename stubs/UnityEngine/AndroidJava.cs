// Stands in for Unity's AndroidJavaObject and AndroidJavaClass. There is no Java VM here: each
// call is logged (Debug.Log) with its class, method and arguments and does nothing else.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Print("new", args);
        }

        protected AndroidJavaObject(string className, bool quiet)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Print(methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            Print("static " + methodName, args);
            return Result<ReturnType>();
        }

        public void Dispose()
        {
        }

        void Print(string methodName, object[] args)
        {
            Debug.Log("AndroidJava " + className + " " + methodName + "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")");
        }

        /// <summary>An object result stands for a Java object of the same class; other results are default.</summary>
        ReturnType Result<ReturnType>()
        {
            if (typeof(ReturnType) == typeof(AndroidJavaObject))
                return (ReturnType)(object)new AndroidJavaObject(className, true);
            return default(ReturnType);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
        }
    }
}
