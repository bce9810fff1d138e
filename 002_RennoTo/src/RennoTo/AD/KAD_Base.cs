using RennoTo.Plugins;
using RennoTo.Core;

namespace RennoTo.AD
{
    /// <summary>
    /// 广告处理
    /// </summary>
    public class KAD_Base : IKAD_Base
    {
        /// <summary>
        /// 广告管理类
        /// </summary>
        public KADMgr adsMgr { get; protected set; }

        /// <summary>
        /// adsMgr stays null until InitAD runs, so the Show methods need InitAD called first.
        /// </summary>
        public KAD_Base()
        {
        }

        /// <summary>
        /// 初始化广告 avd、admob
        /// </summary>
        public virtual void InitAD()
        {
        }

        /// <summary>
        /// show-隐藏banner横幅广告
        /// </summary>
        /// <param name="show"></param>
        public virtual void ShowBanner(bool show, bool topAd=true)
        {
            // Action 1 is the banner; argument order is show, then topAd.
            adsMgr.CallNativeAction(1, new object[] { show, topAd });
        }

        /// <summary>
        ///显示开屏广告
        /// </summary>
        public virtual void ShowSplash()
        {
            // Action 2 is the splash ad, with no arguments.
            adsMgr.CallNativeAction(2, new object[] { });
        }

        /// <summary>
        /// 显示插播广告
        /// </summary>
        public virtual void ShowInterstitial()
        {
            // Action 3 is the interstitial, with no arguments.
            adsMgr.CallNativeAction(3, new object[] { });
        }
    }
}
