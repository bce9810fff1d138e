/*
 * An ad manager bridging to native code. It gives the base class a Java class name, either the
 * default or one passed in, and a fixed behaviour name, with debug output on. It logs each native
 * callback before forwarding it.
 */
using RennoTo.Core;
using RennoTo.Util;

namespace RennoTo.Plugins
{
    /// <summary>
    /// 广告管理
    /// </summary>
    public class KADMgr : KBaseMgr
    {

        #region ----------  define ---------

        protected const string JAVA_CLASS_NAME = "com.ccc.lab.manager.KAdsMgr";

        protected const string BEHAVIOUR_NAME = "LAB_ADS_MGR";


        #endregion ----------  define ---------


        public KADMgr(string className = JAVA_CLASS_NAME)
            : base(className, BEHAVIOUR_NAME, true, true)
        {
            debugOut = true;
        }


        public override void nativeCallBack(int type, string content)
        {
            KDebug.Log("KADMgr nativeCallBack type:{0}  content:{1}", type, content);

            // With no handler set, a callback is only logged.
            if (nativeCallBackAction != null)
                nativeCallBackAction(type, content);
        }
    }
}
