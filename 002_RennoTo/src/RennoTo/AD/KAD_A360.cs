/*
 * An ad handler whose InitAD binds the inherited ad manager to one platform-specific native
 * manager class.
 */
namespace RennoTo.AD
{
    /// <summary>
    /// 360 top广告实现
    /// </summary>
    public class KAD_A360 : KAD_Base//IKAD
    {
        public KAD_A360()
            : base()
        {
        }

        public override void InitAD()
        {
            adsMgr = new Plugins.KADMgr("com.ccc.Plat.A_360.KAdsMgr_360");
        }
    }
}
