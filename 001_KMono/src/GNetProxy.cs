/*
 * Net proxy that reaches the data, config and net proxies through a shared KBaseProxy. That
 * KBaseProxy is looked up by type on first use and cached.
 */
using KMono.Feature;

public class GNetProxy : KNetProxy
{

    public GNetProxy(string name = null) : base(name)
    {

    }

    private KBaseProxy<GConfigProxy, GDataProxy, GNetProxy> _baseProxy;

    protected KBaseProxy<GConfigProxy, GDataProxy, GNetProxy> baseProxy
    {
        get
        {
            // The lookup happens on first access rather than in the constructor. The result is
            // then reused.
            if (_baseProxy == null)
                _baseProxy = GetProxy<KBaseProxy<GConfigProxy, GDataProxy, GNetProxy>>();
            return _baseProxy;
        }
    }

    protected GDataProxy dataProxy
    {
        get
        {
            return baseProxy.dataProxy;
        }
    }

    protected GConfigProxy cfgProxy
    {
        get
        {
            return baseProxy.cfgProxy;
        }
    }

    protected GNetProxy netProxy
    {
        get
        {
            return baseProxy.netProxy;
        }
    }
}
