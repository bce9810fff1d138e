/*
 * An ad handler whose InitAD binds the inherited ad manager to its own native class.
 */
namespace RennoTo.AD
{
    public class KAD_ABaiDu : KAD_Base
    {
        public KAD_ABaiDu()
            : base()
        {
        }

        public override void InitAD()
        {
            adsMgr = new Plugins.KADMgr("com.ccc.Plat.A_Baidu.KAdsMgr_Baidu");
        }
    }
}
