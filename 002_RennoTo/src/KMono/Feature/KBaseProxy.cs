/*
 * Groups one config proxy, one data proxy and one network proxy behind a single proxy. On
 * registration it looks each of the three up, then Reg3Proxy registers any that the lookup did not
 * find, and read-only properties expose them.
 */
using KMono.Core;

namespace KMono.Feature
{
    public class KBaseProxy<CFG,GD,NET> : KSimpeProxy where CFG:KConfigProxy where GD : KDataProxy where NET:KNetProxy
    {
        private CFG _cfg;
        private GD _gd;
        private NET _net;


        public KBaseProxy(string name) : base(name)
        {
        }

        /// <summary>
        /// The three fields stay null until this runs, so the properties return null before
        /// registration.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();

            _cfg = this.GetProxy<CFG>();
            _gd = this.GetProxy<GD>();
            _net = this.GetProxy<NET>();


            Reg3Proxy();
        }

        public virtual void Reg3Proxy(){
            // Each of the three that the lookup missed is registered.
            if(_cfg == null){
                _cfg = this.RegProxy<CFG>();
            }
            if(_gd == null){
                _gd = this.RegProxy<GD>();
            }
            if(_net == null){
                _net = this.RegProxy<NET>();
            }
        }


        public CFG cfgProxy{
            get{
                return _cfg;
            }
        }

        public GD dataProxy{
            get{
                return _gd;
            }
        }

        public NET netProxy{
            get{
                return _net;
            }
        }



    }
}
