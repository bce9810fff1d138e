/*
 * Game-wide view controller base bound to the G config, data and net proxies; Close pops the
 * current menu.
 */
using KMono.Feature;


public class GBaseController : KBaseViewController<GConfigProxy, GDataProxy, GNetProxy>
{

    public void Close()
    {
        PopMenu();
    }
}
