/*
 * Base application controller. On push it defers StartApp by one frame; StartApp initialises
 * DOTween and pushes mainMenu unless testMenu is set or mainMenu is empty. While enabled it
 * listens to Unity's log callback and writes the stack traces of errors and exceptions through
 * KDebug. Pause and resume events go to the overridable On_Pause and On_Resume hooks.
 */
using DG.Tweening;
using RennoTo.Core;
using RennoTo.Util;
using UnityEngine;

public class BaseAppMgr : GBaseController
{
    /// <summary>
    /// 测试界面
    /// </summary>
    public bool testMenu;

    public string mainMenu="main";

    protected override void OnPush(object obj)
    {
        // The base receives null here, not the pushed object.
        base.OnPush(null);
        KCoroutines.NextFrame(StartApp);
    }

    protected virtual void StartApp()
    {
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
        if (!testMenu && !string.IsNullOrEmpty(mainMenu))
            PushMenu(mainMenu);
    }

    #region log
    protected virtual void HandleLog(string log, string stackTrace, LogType type)
    {
        switch (type)
        {
            case LogType.Error:
            case LogType.Exception:
                KDebug.Log(stackTrace);
                break;
        }
    }
    #endregion

    #region 生命周期
    protected virtual void OnEnable()
    {
        // The handler is added on enable and removed on disable, so only one subscription is held
        // across enable cycles.
        Application.logMessageReceived += HandleLog;
    }

    protected virtual void OnDisable()
    {
        Application.logMessageReceived -= HandleLog;
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
            this.On_Pause();
        else
            On_Resume();
    }

    protected virtual void On_Pause()
    {

    }

    protected virtual void On_Resume()
    {

    }

    #endregion
}
