/*
 * Works like the other ad handlers, but InitAD names a different native manager class.
 */
namespace RennoTo.AD
{
    public class KAD_AGoogle : KAD_Base
    {
        public KAD_AGoogle()
            : base()
        {
        }

        public override void InitAD()
        {
            adsMgr = new Plugins.KADMgr("com.ccc.Plat.A_Google.KAdsMgr_Google");
        }
    }
}
