/*
 * Ad manager singleton. Start picks an ad backend by distribution platform and initialises it.
 * Native callbacks of type 1 send KEY_BACK, and other types go to adClickAction. The adEnable
 * setter turns ads off by storing the current UTC time in PlayerPrefs; on Awake they turn back on
 * once adOffMaxTime hours have passed. Banners can be shown for a set time and re-shown on a
 * repeating timer when loopShow is set. Interstitials are gated by a call counter or a minimum
 * gap, and a splash ad is offered after a long pause.
 */
using RennoTo.AD;
using RennoTo.Core;
using RennoTo.Util;
using KMono;
using KMono.Feature;
using UnityEngine;

public class KADS : MonoBehaviour
{
    protected static KADS _instance;
    private bool _adEnable = false;

    public static KADS Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;

        LoadEnable();
    }


    public bool adEnable
    {
        get
        {
            return _adEnable;
        }
        set
        {
            _adEnable = value;
            SaveEnable();
        }
    }

    public bool useIAD = false;

    public bool loopShow = false;

    /// <summary>
    /// banner在上边
    /// </summary>
    public bool topAd = true;

    public float adOffMaxTime = 72;

    public int banner_LoopTime = 31;
    public int banner_ShowTime = 30;

    private void Start()
    {
        switch (KPlat.curPlat)
        {
            case KDisPlat.A_Google:
                adBase = new KAD_AGoogle();
                break;
            case KDisPlat.A_QQ:
                adBase = new KAD_AQQ();
                break;
            case KDisPlat.A_360:
                adBase = new KAD_A360();
                break;
            case KDisPlat.A_Baidu:
                adBase = new KAD_ABaiDu();
                break;
        }

        adBase.InitAD();

        if (adBase.adsMgr != null)
            adBase.adsMgr.nativeCallBackAction = (type, content) =>
             {
                 if (type == 1)
                 {
                     KFacade.GetInstance().SendNotice(KConstants.Notice.KEY_BACK);
                 }
                 else
                     if (adClickAction != null)
                     adClickAction(type, content);
             };

        // The repeating check is scheduled only when loop time times show time is positive. It
        // first runs 2 s after Start, then every banner_LoopTime seconds.
        if(banner_LoopTime * banner_ShowTime > 0)
        InvokeRepeating("LoopCheck", 2, banner_LoopTime);
    }

    protected void LoadEnable()
    {
        long now = KUtil.getUTCTime();
        int old = PlayerPrefs.GetInt("AD_OFF_TIME", 0);
        // With the default 72 hours the window is 259200 s. A gap beyond that enables ads, and so
        // does a negative gap. With no stored time, old is 0, so the gap is the whole UTC time and
        // ads are enabled.
        long dt = (long)(this.adOffMaxTime * 3600);
        now = now - old;
        if (now > dt || now < 0)
        {
            _adEnable = true;
        }
        else
        {
            _adEnable = false;
        }

        KDebug.Log("LoadEnalbe timeGap:{0} ,saveTime:{1}  deltTime:{2},  adEnable:{3}",
           now, old, dt, _adEnable);
    }

    protected void SaveEnable()
    {
        // Only turning ads off records a time. Turning them on leaves the stored value in place.
        if (!this.adEnable)
        {
            long now = KUtil.getUTCTime();
            PlayerPrefs.SetInt("AD_OFF_TIME", (int)now);
        }
    }

    protected void LoopCheck()
    {
        if (loopShow)
        {
            ShowAD(true, this.banner_ShowTime);
        }
    }

    public void ShowSplashAD()
    {
        if (!adEnable) return;

        this.adBase.ShowSplash();
    }

    public bool ShowInterstitialADTime(float timespan)
    {
        KDebug.Log("ShowInterstitialADTime cur:{0}, last:{1}, span:{2}",
            Time.realtimeSinceStartup, inAdTime, timespan);

        // Shows only when more than timespan seconds of real time have passed since the last
        // attempt. inAdTime starts at 0, so the first call is measured from startup.
        if (Time.realtimeSinceStartup - inAdTime > timespan)
        {
            this.Real_ShowInterstitial(250);
            return true;
        }
        else
            return false;
    }

    int inADCnt;

    float inAdTime = 0;

    /// <summary>
    /// 显示插页广告
    /// </summary>
    public bool ShowInterstitialAD(int n = 3, int r = 2)
    {
        inADCnt++;
        // r is kept below n so a match can occur. With the defaults n = 3 and r = 2, calls 2, 5, 8
        // and so on show an ad; with r = 0, calls 3, 6 and so on.
        if (r >= n)
            r = n - 1;
        if (inADCnt % n == r)
        {
            this.Real_ShowInterstitial(250);
            return true;
        }
        else
            return false;
    }

    protected void Real_ShowInterstitial(float delay = 250)
    {
        // The attempt time is recorded before the enable check, so even a call with ads off resets
        // the gap that ShowInterstitialADTime measures. The show itself runs after a 250 ms
        // timeout.
        inAdTime = Time.realtimeSinceStartup;
        if (!adEnable) return;

        KDebug.Print("Show Interstitial AD");
        KCoroutines.SetTimeout(() =>
        {
            adBase.ShowInterstitial();
        }, delay);
    }

    protected object cancelObject;

    protected KAD_Base adBase;

    protected bool editShow = false;

    /// <summary>
    /// 显示Banner广告
    /// </summary>
    /// <param name="show">true:显示banner广告  false:隐藏banner广告</param>
    /// <param name="time">正数:显示广告n秒后隐藏广告  其他:不自动隐藏</param>
    public void ShowAD(bool show = true, float time = 15f)
    {
        // Any pending auto-hide is cancelled first, so each call restarts the hide timer.
        KCoroutines.ClearTimeout(cancelObject);
        // In the editor no backend is called. Instead a 60-unit strip at the top or bottom of the
        // canvas is converted to screen space for OnGUI to draw.
        if (Application.isEditor)
        {
            var sz = KCanvas.cavasSize;
            int h = 60;
            if (topAd)
                rect = new Rect(0, 0, sz.x, h);
            else
                rect = new Rect(0, sz.y - h, sz.x, h);

            rect.position = KCanvas.Instance.CanvasToScreen(rect.position);
            rect.size = KCanvas.Instance.CanvasToScreen(rect.size);

            editShow = show;
        }
        else
        if (adEnable)
        {
            adBase.ShowBanner(show, topAd);
        }

        // The hide call passes a negative time, so it schedules no further timeout.
        if (show && time > 0)
            cancelObject = KCoroutines.SetTimeout(() =>
            {
                ShowAD(false, -11f);
                cancelObject = null;
            }, time * 1000);

    }

    protected Rect rect = new Rect(0, 0, 100, 40);

    private void OnGUI()
    {
        if (adEnable && editShow && Application.isEditor)
            if (GUI.Button(rect, "Unity KADS"))
            {
                // The button feeds a native callback of type 11 with "banner", standing in for a
                // banner click in the editor.
                adBase.adsMgr.nativeCallBack(11, "banner");
            }
    }

    #region 生命周期
    private void OnApplicationPause(bool pause)
    {
        if (pause)
            this.On_Pause();
        else
            On_Resume();
    }

    private float lastTime;

    protected virtual void On_Pause()
    {
        lastTime = Time.realtimeSinceStartup;
    }

    protected void On_Resume()
    {
        float n = Time.realtimeSinceStartup;
        // A splash ad is offered when more than 1368 real-time seconds passed since the pause;
        // ShowSplashAD still returns early when ads are off.
        if (n - lastTime > 1000 + 368)
        {
            this.ShowSplashAD();
        }
    }

    #endregion

    public System.Action<int, string> adClickAction;
}
