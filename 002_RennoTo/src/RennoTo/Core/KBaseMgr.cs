using System;
using Newtonsoft.Json;
using UnityEngine;
using RennoTo.Util;

namespace RennoTo.Core
{
    /// <summary>
    /// Bridge to a native plug-in class. On a device each action goes to the Java object of
    /// className as CallNativeAction(int action, String argsJson). The native side answers with
    /// UnitySendMessage(behaviourName, "NativeCallBack", "type|content"), which reaches
    /// nativeCallBack. In the editor there is no native side and actions are only logged.
    /// </summary>
    public class KBaseMgr
    {
        public bool debugOut = false;

        public Action<int, string> nativeCallBackAction;

        protected string className;
        protected string behaviourName;
        protected AndroidJavaObject javaObject;

        /// <summary>
        /// With singleton the Java object is the one the class's static getInstance() returns,
        /// otherwise a new one. With callBack a GameObject named behaviourName receives the native
        /// answers.
        /// </summary>
        public KBaseMgr(string className, string behaviourName, bool singleton, bool callBack)
        {
            this.className = className;
            this.behaviourName = behaviourName;
            if (callBack)
            {
                GameObject go = GameObject.Find(behaviourName);
                if (go == null)
                {
                    go = new GameObject(behaviourName);
                    GameObject.DontDestroyOnLoad(go);
                }
                KBaseMgrBehaviour receiver = go.GetComponent<KBaseMgrBehaviour>();
                if (receiver == null)
                {
                    receiver = go.AddComponent<KBaseMgrBehaviour>();
                }
                receiver.mgr = this;
            }
            if (Application.isEditor)
            {
                return;
            }
            if (singleton)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass(className))
                {
                    javaObject = jc.CallStatic<AndroidJavaObject>("getInstance");
                }
            }
            else
            {
                javaObject = new AndroidJavaObject(className);
            }
        }

        public virtual void nativeCallBack(int type, string content)
        {
        }

        public void CallNativeAction(int action, object[] args)
        {
            string json = JsonConvert.SerializeObject(args);
            if (debugOut)
            {
                KDebug.Log("{0} CallNativeAction action:{1} args:{2}", className, action, json);
            }
            if (javaObject != null)
            {
                javaObject.Call("CallNativeAction", action, json);
            }
        }
    }

    /// <summary>
    /// Receives the native side's messages for a KBaseMgr.
    /// </summary>
    public class KBaseMgrBehaviour : MonoBehaviour
    {
        public KBaseMgr mgr;

        /// <summary>
        /// The message is the type, a '|' and the content, for example "11|banner".
        /// </summary>
        void NativeCallBack(string message)
        {
            int i = message.IndexOf('|');
            mgr.nativeCallBack(int.Parse(message.Substring(0, i)), message.Substring(i + 1));
        }
    }
}
