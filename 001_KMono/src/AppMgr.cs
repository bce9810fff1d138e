/*
 * Application entry controller. On Awake it stores itself as the static instance, loads build
 * info, reads a platform-specific download URL from the "lab_config" config and sets the locale
 * from the device language. When pushed, it runs the base push, which schedules the main menu for
 * the next frame, and then InitBase. CheckGameVersion compares the build's game version with a
 * version string read from Umeng online config, and hands both versions and the result to a
 * callback.
 */
using RennoTo;
using RennoTo.Core;
using RennoTo.Util;
using UnityEngine;

public class AppMgr: BaseAppMgr
{
    private static AppMgr _instance;

    public string testLocale;

    public string download_URL = string.Empty;

    private void Awake()
    {
        _instance = this;

        SSBuild.LoadInApp();

        // The key is "DURL_" plus the platform string, so each build platform reads its own entry;
        // null is passed as the default.
        string pk = "DURL_" + SSBuild.platString;
        download_URL = KConfig.GetInstance("lab_config").GetString(pk, null);

        string lan = GetSystemLanuage();
        KDebug.Print("AppMgr ... locale:", lan);
        KLocale.ResetLan(lan);
    }

    #region 静态方法

    public static AppMgr Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Every system language other than Chinese (generic, simplified or traditional) falls back to "en".
    /// </summary>
    public static string GetSystemLanuage()
    {
        SystemLanguage lan = Application.systemLanguage;
        string r = "en";
        switch (lan)
        {
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
                r = "zs";
                break;
        }

        return r;
    }

    #endregion

    protected override void OnPush(object obj)
    {
        base.OnPush(obj);
        InitBase();
    }

 
    /// <summary>
    ///  获取远程版本号和本地版本号比较，提醒玩家更新
    /// cb: 一次:初始版本; 二次: 远程版本号; 三次: 是否新版本
    /// </summary>
    /// <param name="cb"></param>
    public void CheckGameVersion(System.Action<KVersion, KVersion, bool> cb)
    {
        KVersion curVersion = new KVersion(SSBuild.gameVersion);
        //remote
        KVersion remoteVersion = new KVersion(0, 0, 0);

        bool isNewVersion = remoteVersion.IsBiggerThan(curVersion);

        //类似http请求
        float wtime = Time.realtimeSinceStartup;
        // The call is synchronous. The real time spent in it is measured only for the log line
        // below.
        string ver = Umeng.Analytics.GetConfigParamForKey("gameVersion");
        wtime = Time.realtimeSinceStartup - wtime;

        KDebug.Log("CheckGameVersion currentVersion:{0}  remoteVersion:{1} useTime:{2}", SSBuild.gameVersion, ver, wtime);

        // The remote version starts at 0.0.0 and is overwritten from the config string, so the
        // comparison is made again after this.
        remoteVersion.ResetWithString(ver);

        isNewVersion = remoteVersion.IsBiggerThan(curVersion);

        if (cb != null)
            cb(curVersion, remoteVersion, isNewVersion);
    }
}
