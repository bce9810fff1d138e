/*
 * Menu controller bound to the G proxies; its index-update override only defers to the base.
 */
using KMono;
using KMono.Feature;


public class GMenuController : KMenuController<GConfigProxy, GDataProxy, GNetProxy>
{

    protected override void UpdateMonoInIndex(KMonoController mc, int idx)
    {
        base.UpdateMonoInIndex(mc, idx);
    }
}
