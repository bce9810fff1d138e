/*
 * Proxy base bound to GConfigProxy, GDataProxy and GNetProxy, passing its optional name to the
 * base.
 */
using KMono.Feature;

public class GBaseProxy : KBaseProxy<GConfigProxy, GDataProxy, GNetProxy>
{
    public GBaseProxy(string name = null) : base(name)
    {

    }


}
