/*
 * Drives the menu and HUD by switching the play, start and resume panels and relaying game
 * notices. OnPush runs the game-over path once so the start panel appears first; the start button
 * sends GAME_START, an app pause mid-game sends GAME_PAUSE and shows resume, and the play button
 * sends GAME_RESUME. GAME_OVER returns to the start panel and fills the score labels from
 * dataProxy. Each fixed step mirrors the flight's engine percent and time into the slider and time
 * label. Banner and interstitial calls follow the banner_all flag.
 */
using UnityEngine;
using RennoTo.Util;
using RennoTo.Social;
using UnityEngine.UI;

public class GMainController : GBaseController {

    public GameObject goPlay;
    public GameObject goStart;
    public GameObject goResume;
    public GameObject goFTE;
    public Slider slider;
    public Text t_Time;
    public Text t_Best;
    public Text t_Score;

    protected bool banner_all;
    protected bool gameStart;

    protected override void InitNoticeList()
    {
        base.InitNoticeList();
        AddInterest("GAME_OVER", OnGameOver);
    }

    protected override void OnPush(object d)
    {
        base.OnPush(d);
        banner_all = KPluginController.GetUMBool("banner_all", false);
        KADS.Instance.loopShow = banner_all;
        OpenAD();
        // Arguments are ignored; this only resets the UI to the start screen.
        OnGameOver(null, null, null);
        KGameSocial.GetInstance().Authenticate(false);
    }

    private void OpenAD()
    {
        if (!banner_all)
        {
            KADS.Instance.ShowAD(true, 30);
        }
    }

    protected void OnGameOver(string name, object data, string type)
    {
        gameStart = false;
        // A banner is opened only when no interstitial is shown.
        if(!KADS.Instance.ShowInterstitialADTime(150)) {
            this.OpenAD();
        }
        
        ShowGoObjects(false, true, false);
        // Labels are read after RecoredTime runs, so they show the values it leaves.
        dataProxy.RecoredTime();
        t_Score.text = dataProxy.flyVO.flyTime.ToString("0.0");
        t_Best.text = dataProxy.dvo.maxTime.ToString("0.0");
        // The cast truncates, so a best of 12.7 is submitted as 12.
        KGameSocial.GetInstance().UpdateScore((long)dataProxy.dvo.maxTime,"maxTime");
    }

    public void OnClickStart()
    {
        ShowGoObjects(true, false,false);
        SendNotice("GAME_START");
        gameStart = true;
        if(!banner_all) {
            KADS.Instance.ShowAD(false, 15);
        }

        // The guide panel shows while this counter is at most 2.
        if (KPlayerPrefs.GetTicInt("fte_cnt", true) <= 2)
        {
            goFTE.SetActive(true);
        }
        else
        {
            goFTE.SetActive(false);
        }
        
    }

    public void OnClickPlay()
    {
        ShowGoObjects(true, false,false);
        SendNotice("GAME_RESUME");
    }

    protected void ShowGoObjects(bool play, bool start,bool resume = false)
    {
        goPlay.SetActive(play);
        goStart.SetActive(start);
        goResume.SetActive(resume);
    }

    void FixedUpdate()
    {
        slider.value = dataProxy.flyVO.enginePercent;
        t_Time.text = dataProxy.flyVO.flyTime.ToString("0.0");
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            On_Pause();
        }
        else {
            On_Resume();
        }
        
    }

    protected virtual void On_Pause()
    {
        // gameStart is false after game over, so pausing on the start screen sends no notice and
        // keeps the current panels.
        if (gameStart)
        {
            if (!banner_all)
            {
                KADS.Instance.ShowAD(false, 15);
            }
            SendNotice("GAME_PAUSE");
            ShowGoObjects(false, false, true);
        }
        // Runs on every pause, in or out of a game.
        OpenAD();
    }

    protected virtual void On_Resume()
    {
        
    }

    public override bool OnBackPress()
    {
        // Returning true reports the back press as handled after quitting.
        Application.Quit();
        return true;
    }

}
