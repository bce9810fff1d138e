using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using KMono;
using KMono.Intefaces;

using Object = UnityEngine.Object;

namespace KMono
{
    public class KMonoController : KMono, IBase, IVC
    {

        /// <summary>
        /// Value keys that OnRegister and OnRemove pop and hand to OnPush and OnPop.
        /// </summary>
        public const string K_PUSH = "push";
        public const string K_POP = "pop";

        public bool autoRegister = true;

        //
        //notice switcher
        //
        public bool receiveNotice = true;
        /// <summary>
        /// When true, notices still reach this controller while the component is disabled.
        /// </summary>
        public bool receiveInDisable = false;

        public bool useMask = false;


        public string monoName;
        public string[] noticeList;


        private List<string> notices = new List<string>();

        protected Dictionary<string, System.Action<string, object, string>> actionList = new Dictionary<string, System.Action<string, object, string>>();

        //all Mono , Proxy has `data`
        public object data;

        private KFacade _facade;


        public string menuId;

        public KMonoController()
        {

        }

        protected virtual void PreMonoStart()
        {
        }



        /// <summary>
        /// Start the instance related to the script.
        /// </summary>
        /// <remarks>
        /// This function is used to decide and prepare the execution which will be done by the instance
        /// (like placing an apple on a tree).
        /// It is useful for things that depend on other instances. In this function you can access
        /// other instance (like access other components of the object using GetComponent etc.).
        /// </remarks>
        void Start()
        {
            // Runs before Init2MVC, so a subclass can set monoName or noticeList first.
            PreMonoStart();

            Init2MVC();

            if (autoRegister)
            {
                // Registration uses monoName and the notice list, so it must come after Init2MVC.
                facade.RegVC(this);
            }
            
        }

        void OnDestroy()
        {
            if (facade != null)
            {
                // Removal is by name, so two controllers with the same monoName share one registry
                // entry.
                facade.RemoveVC(monoName);
            }
        }

        public static T Create<T>(string name = null) where T : KMonoController
        {
            GameObject gameObject = new GameObject(typeof(T).Name);

            T monoController = gameObject.AddComponent<T>();
            // A null name is filled in later by Init2MVC, which runs from Start.
            monoController.monoName = name;

            gameObject.transform.parent = KFacade.GetInstance().gameObject.transform;
            // Registers at once, before Start, so Start's Init2MVC and auto-register still follow
            // afterwards.
            KFacade.GetInstance().RegVC(monoController);
            return monoController;
        }

        private void Init2MVC()
        {
            // Guards against running twice once the facade is set.
            if (facade!=null){
                return;
            }

            _facade = KFacade.GetInstance();

            if (string.IsNullOrEmpty(monoName))
            {
                // Default name is the type name plus monoId, which keeps unnamed instances of one
                // type apart.
                monoName = GetType().Name + "_" + monoId;
            }

            if (noticeList != null){
                notices.AddRange(noticeList);
            }
            
            InitNoticeList();
        }


        //MonoController has many View element and function
        protected void RegAction(string name, System.Action<string, object, string> ac)
        {

            // The first handler for a name wins; later ones and null handlers are ignored.
            if (!actionList.ContainsKey(name) && ac != null)
            {
                actionList[name] = ac;
            }
        }

        public IList<string> NoticeList()
        {
            return notices;
        }



        //MonoController has many View element and function
        protected void AddInterest(string name, System.Action<string, object, string> ac = null)
        {
            // Without a handler, the name is still an interest, and its notices go to MonoHandleNotice.
            if (!notices.Contains(name))
            {
                notices.Add(name);

                RegAction(name, ac);
                
            }
        }

        //resend notice
        public void HandleNotice(INotice notice)
        {
            //can't receive
            if (!receiveNotice){
                // receiveNotice overrides both the enabled state and receiveInDisable.
                return;
            }

            //can receive 
            if (enabled || receiveInDisable)
            {
                System.Action<string, object, string> ac = null;
                actionList.TryGetValue(notice.Name, out ac);
                if (ac != null)
                {
                    // A registered action takes the notice, and MonoHandleNotice is then skipped.
                    ac(notice.Name, notice.Body, notice.Type);
                }
                else
                {
                    MonoHandleNotice(notice);
                }
            }
        }

        public T GetProxy<T>(string name = null) where T : IProxy
        {
            return facade.GetProxy<T>(name);
        }


        [HideInInspector]
        public void OnRegister()
        {
            //onPush
            OnPush(this.PopV<object>(K_PUSH));
        }

        [HideInInspector]
        public void OnRemove()
        {
            //onPop
            OnPop(this.PopV<object>(K_POP));
        }

        public virtual bool OnBackPress()
        {
            return false;
        }

        protected virtual void InitNoticeList()
        {
        }



        protected virtual void MonoHandleNotice(INotice notice)
        {
        }

        protected virtual void OnPush(object d=null)
        {
        }

        protected virtual void OnPop(object d=null)
        {
            // By default popping removes this controller from the scene; an override that skips
            // base keeps it.
            RemoveFromScene();
        }


        public string Name
        {
            get
            {
                return monoName;
            }
        }


        public void SendNotice(string noticeName, object body = null, string type = null)
        {
            facade.SendNotice(noticeName, body, type);
        }

        protected KFacade facade {
            get
            {
                return _facade;
            }
        }
    }

}
