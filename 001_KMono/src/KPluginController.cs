/*
 * Before its controller starts, reads the analytics app key from "lab_config", starts Umeng
 * analytics with the platform string as channel, and requests online config. The static helpers
 * read online config values by key. They return the given default when a value does not parse;
 * GetUM returns default(T) when the value is empty or JSON deserialisation throws.
 */
using RennoTo;
using RennoTo.Util;
using UnityEngine;

public class KPluginController:GBaseController
{
    protected string um_AppKey=string.Empty;

    protected override void PreMonoStart()
    {
        base.PreMonoStart();
        PreInitPlugin();
    }

    protected void PreInitPlugin()
    {
        this.um_AppKey = KConfig.GetInstance("lab_config").GetString("um_AppKey", null);

        string cid = SSBuild.platString;
        Umeng.Analytics.StartWithAppKeyAndChannelId(um_AppKey, cid);

        Umeng.Analytics.UpdateOnlineConfig();
    }

    public static int GetUMInt(string key ,int defv =0)
    {
        string val = Umeng.Analytics.GetConfigParamForKey(key);
        int reV = defv;
        // A failed TryParse sets reV to 0 or false, so the default is put back explicitly.
        if (!int.TryParse(val, out reV))
            reV = defv;
        return reV;
    }

    public static float GetUMFloat(string key, float defv = 0f)
    {
        string val = Umeng.Analytics.GetConfigParamForKey(key);
        float reV = defv;
        if (!float.TryParse(val, out reV))
            reV = defv;
        return reV;
    }

    public static bool GetUMBool(string key, bool defv = false)
    {
        string val = Umeng.Analytics.GetConfigParamForKey(key);
        bool reV = defv;
        if (!bool.TryParse(val, out reV))
            reV = defv;
        return reV;
    }

    public static T GetUM<T>(string key)
    {
        string val = Umeng.Analytics.GetConfigParamForKey(key);

        T reV = default(T);
        try
        {
            if(!string.IsNullOrEmpty(val))
            reV = KJSON.Deserialize<T>(val);
        }
        catch (System.Exception)
        {

        }
        return reV;
    }

}
