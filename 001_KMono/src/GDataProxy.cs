/*
 * Data proxy holding saved user data (dvo) and the per-round fly state (flyVO). On registration it
 * loads dvo as JSON from user.dat in the persistent data path, falling back to a new DataVO, and
 * creates a fresh FlyVO. Reset swaps in a new FlyVO. RecoredTime saves the file only when the
 * round's fly time beats the stored maximum. Sibling proxies are reached through a KBaseProxy that
 * is looked up on first use.
 */
using RennoTo.Util;
using KMono.Feature;
using System.IO;
using UnityEngine;

public class GDataProxy : KDataProxy
{

    public GDataProxy(string name = null) : base(name)
    {

    }

    private KBaseProxy<GConfigProxy, GDataProxy, GNetProxy> _baseProxy;

    protected KBaseProxy<GConfigProxy, GDataProxy, GNetProxy> baseProxy
    {
        get
        {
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


    protected string dPath = string.Empty;

    public DataVO dvo
    {
        get; protected set;
    }

    public FlyVO flyVO
    {
        get; protected set;
    }

    public override void OnRegister()
    {
        base.OnRegister();
        // The path must be set before LoadConfig reads it.
        dPath = Path.Combine(Application.persistentDataPath, "user.dat");
        LoadConfig();
    }

    private void LoadConfig()
    {
        dvo = KJSON.ReadFile<DataVO>(dPath);
        if (dvo == null)
            dvo = new DataVO();

        flyVO = new FlyVO();
    }

    public void SaveCofig()
    {
        KJSON.WriteFile(dPath, dvo);
    }

    public void Reset()
    {
        flyVO = new FlyVO();
    }

    public void RecoredTime()
    {
        float tt = flyVO.flyTime;
        // The file is written only on a new record: with 10 stored, 12.5 saves and 8 does not.
        if (tt > dvo.maxTime)
        {
            dvo.maxTime = tt;
            SaveCofig();
        }
    }

}
