using System;
using KMono.Core;
using KMono.Inner;
using UnityEngine;

namespace KMono
{
    /// <summary>
    /// Scene-wide entry point: keeps view controllers, proxies and commands, and sends notices
    /// through KNoticeCenter. One instance, on its own GameObject kept across scenes.
    /// </summary>
    public class KFacade : MonoBehaviour
    {
        private static KFacade _instance;

        private KSubMgr<IVC> vcMgr = new KSubMgr<IVC>();
        private KSubMgr<IProxy> proxyMgr = new KSubMgr<IProxy>();
        private KCmdMgr cmdMgr = new KCmdMgr();

        public static void InitMono()
        {
            GetInstance();
        }

        /// <summary>
        /// The first call creates the facade; a destroyed one is created again.
        /// </summary>
        public static KFacade GetInstance()
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("KFacade");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<KFacade>();
            }
            return _instance;
        }

        /******************************
         * view controller
         * **************************/

        /// <summary>
        /// Wires one observer per name of its NoticeList, then OnRegister runs. A name already
        /// registered is refused; a null name (KMonoController.Create without a name) is skipped,
        /// the controller registers from its Start. The same controller registering again (Create,
        /// then its Start) gets the notices of its list as it is now.
        /// </summary>
        public bool RegVC(IVC vc)
        {
            IVC old = vc.Name == null ? null : vcMgr.Get(vc.Name);
            if (vc.Name == null || (old != null && old != vc))
            {
                return false;
            }
            foreach (string n in vc.NoticeList())
            {
                KNoticeCenter.Instance.UnRegister(n, vc);
                KNoticeCenter.Instance.Register(n, new KViewControllerObserver(vc));
            }
            return old == null && vcMgr.Add(vc.Name, vc);
        }

        /// <summary>
        /// Unwires its observers, then OnRemove runs. A null name (a controller destroyed before
        /// its Start) was never registered.
        /// </summary>
        public bool RemoveVC(string name)
        {
            IVC vc = name == null ? null : vcMgr.Get(name);
            if (vc == null)
            {
                return false;
            }
            foreach (string n in vc.NoticeList())
            {
                KNoticeCenter.Instance.UnRegister(n, vc);
            }
            return vcMgr.Remove(name);
        }

        /******************************
         * proxy
         * **************************/

        public bool RegProxy(IProxy proxy)
        {
            return proxyMgr.Add(proxy.Name, proxy);
        }

        /// <summary>
        /// Creates T through its (string name) constructor, named KMonoUtil.GetName&lt;T&gt;(), and
        /// registers it.
        /// </summary>
        public T RegProxy<T>() where T : IProxy
        {
            T proxy = (T)Activator.CreateInstance(typeof(T), KMonoUtil.GetName<T>());
            RegProxy(proxy);
            return proxy;
        }

        /// <summary>
        /// Without a name, looks up KMonoUtil.GetName&lt;T&gt;().
        /// </summary>
        public T GetProxy<T>(string name = null) where T : IProxy
        {
            IProxy proxy = proxyMgr.Get(name ?? KMonoUtil.GetName<T>());
            return proxy is T ? (T)proxy : default(T);
        }

        public bool RemoveProxy(string name)
        {
            return proxyMgr.Remove(name);
        }

        /******************************
         * command
         * **************************/

        /// <summary>
        /// Each notice of that name then runs a fresh instance of the ICmd type.
        /// </summary>
        public bool RegCmd(string noticeName, Type cmdType)
        {
            return cmdMgr.Add(noticeName, cmdType);
        }

        public bool RemoveCmd(string noticeName)
        {
            return cmdMgr.Remove(noticeName);
        }

        public void SendNotice(string noticeName, object body = null, string type = null)
        {
            KNoticeCenter.Instance.Notice(new KNotice(noticeName, body, type));
        }
    }
}
