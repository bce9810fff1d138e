/*
 * Gives a Unity view controller typed access to the config, data and network proxies of a shared
 * KBaseProxy, and lets it drive menus by sending notices. The combined proxy is looked up on first
 * use and registered with the facade when the lookup finds nothing. Menu calls wrap their
 * arguments in a MenuAction that carries this controller as sender, then send it under the push,
 * replace or pop menu notice name.
 */
using KMono.Core;
using KMono.Intefaces;
using UnityEngine;
namespace KMono.Feature
{
    public class KBaseViewController<CFG,GD,NET> : KMonoController where CFG:KConfigProxy where GD:KDataProxy where NET:KNetProxy
    {
        private KBaseProxy<CFG, GD, NET> _baseProxy;

        public KBaseViewController()
        {

        }

        /// <summary>
        /// While the field is still null, each access repeats the lookup, and InitBase then falls
        /// back to registering a proxy, so later accesses reuse the cached instance.
        /// </summary>
        private KBaseProxy<CFG, GD, NET> baseProxy
        {
            get
            {
                if (_baseProxy == null)
                {
                    _baseProxy = this.GetProxy<KBaseProxy<CFG, GD, NET>>();
                    
                }
                InitBase();
                return _baseProxy;
            }
        }

        protected void InitBase()
        {
            if (_baseProxy == null)
            {
                _baseProxy = this.facade.RegProxy<KBaseProxy<CFG, GD, NET>>();
            }
        }

        protected CFG cfgProxy{
            get{
                return baseProxy.cfgProxy;
            }
        }

        protected GD dataProxy{
            get{
                return baseProxy.dataProxy;
            }
        }

        protected NET netProxy{
            get{
                return baseProxy.netProxy;
            }
        }


        /******************************
         * menu******************
         * **************************/

        public void PushMenu(MenuAction ma)
        {
            this.SendNotice(KConstants.Notice.PUSH_MENU, ma);
        }

        /// <summary>
        /// useMask defaults to true here, while the MenuAction constructor defaults it to false.
        /// </summary>
        public void PushMenu(string id, object data=null, bool useMask = true, int layer=0)
        {
            PushMenu(new MenuAction(id, data,layer,this, useMask));
        }

        public void ReplaceMenu(MenuAction ma)
        {
            this.SendNotice(KConstants.Notice.REPLACE_MENU, ma);
        }


        public void ReplaceMenu(string id, object data = null, bool useMask=true, int layer=0)
        {
            ReplaceMenu(new MenuAction(id, data, layer,this, useMask));
        }


        public void PopMenu(MenuAction ma)
        {
            this.SendNotice(KConstants.Notice.POP_MENU, ma);
        }

        /// <summary>
        /// A pop always sends useMask as false, and a null id is passed through unchanged.
        /// </summary>
        public void PopMenu(string id = null, object data = null, int layer=0)
        {
            PopMenu(new MenuAction(id, data, layer,this, false));
        }

    }

    /// <summary>
    /// Describes one menu request. All setters are protected, so outside code can only set the
    /// fields through the constructor.
    /// </summary>
    public class MenuAction
    {
        public MenuAction(string id ,object data=null,int layer=0,KMonoController sender=null, bool useMask =false)
        {
            this.id = id;
            this.data = data;
            this.layer = layer;
            this.sender = sender;
            this.useMask = useMask;
        }

        public string id { get; protected set;}

        public object data { get; protected set; }

        public int layer { get; protected set; }

        public KMonoController sender { get; protected set; }

        public bool useMask{get; protected set;}
    }
}
