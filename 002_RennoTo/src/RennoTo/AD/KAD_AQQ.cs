/*
 * An ad handler variant; InitAD must run before the inherited Show methods use adsMgr.
 */
namespace RennoTo.AD
{
    public class KAD_AQQ : KAD_Base
    {
        public KAD_AQQ()
            : base()
        {
        }

        public override void InitAD()
        {
            adsMgr = new Plugins.KADMgr("com.ccc.Plat.A_QQ.KAdsMgr_QQ");
        }
    }
}
