/*
 * Runs one round of a flying game. While the mouse button is held and the engine allows it, the
 * Rigidbody2D is pushed by force plus a force toward the centre. Items from the creator lists
 * spawn at intervals that shrink as speed rises. The notices GAME_START, GAME_PAUSE and
 * GAME_RESUME drive reset, pause and resume. Hitting a red item, or the flyer leaving the view,
 * ends the round: all items are parked at x = -100 and GAME_OVER is sent a frame later. Fly state
 * lives in dataProxy.flyVO, which ResetToStart replaces.
 */
using RennoTo;
using RennoTo.Core;
using RennoTo.Util;
using UnityEngine;

public class FGameController : GBaseController
{
    private const int G_OVER = 0;
    private const int G_PLAY = 1;
    private const int G_RESUME = 2;

    public Rigidbody2D rig;

    #region NoticeHandle
    protected override void InitNoticeList()
    {
        base.InitNoticeList();
        AddInterest("GAME_START", OnStartGame);
        AddInterest("GAME_PAUSE", OnPauseGame);
        AddInterest("GAME_RESUME", OnResumeGame);
    }
    #endregion

    protected override void OnPush(object d)
    {
        base.OnPush(d);
        // Hooks the flyer's collision and visibility events to this controller. GameOver(false)
        // then puts the game in the over state without the explosion sound.
        fly.collisionAction = Action_OnCollisionEnter2D;
        fly.becameInvisibleAction = Action_OnBecameInvisible;

        CalcForce();

        GameOver(false);
    }

    public void ResetToStart()
    {
        dataProxy.Reset();
        rig.isKinematic = false;
        // Restarts the flyer at (0, 11) with zero velocity and the first spawn due after 2.5 s.
        // AddHolder runs after gameState becomes G_PLAY, because it returns early otherwise.
        fly.transform.localPosition = new Vector3(0, 11, 0);
        rig.velocity = Vector2.zero;
        curTime = 0;
        nextTime = 2.5f;
        gameState = G_PLAY;
        AddHolder();
    }

    public void GameOver(bool realOver = true)
    {
        rig.isKinematic = true;
        gameState = G_OVER;
        Vector3 v = Vector3.zero;
        v.x = -100;
        for (int i = 0; i < itemContainer.childCount; i++)
        {
            itemContainer.GetChild(i).localPosition = v;
        }
        if (realOver)
        {
            KAudio.PlaySFX("boom");
        }
        // GAME_OVER goes out on the next frame, after the items are moved and the state is set.
        KCoroutines.NextFrame(() =>
        {
            SendNotice("GAME_OVER");
        });
    }

    protected void OnStartGame(string name, object data, string type)
    {
        ResetToStart();
        Umeng.Analytics.Event("EVT_START");
    }

    protected void OnPauseGame(string name, object data, string type)
    {
        // Pausing makes the body kinematic, sets MItem.paused and makes FixedUpdate return early.
        MItem.paused = rig.isKinematic = paused = true;
    }

    protected void OnResumeGame(string name, object data, string type)
    {
        MItem.paused = rig.isKinematic = paused = false;
    }

    public MItem itemPrefab;

    public MItem icePrefab;

    public Vector2 auto_force;
    public Vector2 force;

    public Vector2 velocity;

    public Transform itemContainer;
    public HFly fly;
    protected int gameState;

    protected bool paused;

    public MCreator[] creatorList1;
    public MCreator[] creatorList2;

    protected float curTime;
    protected float nextTime = 2.5f;

    public float speed = 3;//m/s

    #region unity methods
    private void FixedUpdate()
    {
        if (paused)
        {
            return;
        }
        // Falling adds drag in proportion to downward speed: at vy = -10 drag is 0.38 × 1.5 =
        // 0.57. Rising or standing still keeps the base 0.38.
        if (rig.velocity.y < 0)
        {
            rig.drag = 0.38f * (1 + Mathf.Abs(rig.velocity.y) / 20);
        }
        else
        {
            rig.drag = 0.38f;
        }
        Calc(Time.fixedDeltaTime);
        AddItem();
    }

    protected void Calc(float time)
    {
        bool b = false;
        if (gameState != G_PLAY) return;

        // Thrust needs the button held and an engine that is not super hot. While the engine is
        // only hot, thrust continues only if the engine ran on the last step, so once it stops it
        // cannot restart until it is no longer hot.
        if(Input.GetMouseButton(0) && !dataProxy.flyVO.isSuperHot)
        {
            b = !dataProxy.flyVO.isHot || !dataProxy.flyVO.engineStoped;
        }

        dataProxy.flyVO.engineStoped = !b;

        if (b)
        {
            fly.SetFly(true);

            rig.AddForce(force);

            // auto_force is recomputed from the current x before it is applied and pulls toward x
            // = 0: at x = 3 it is (-3, 0).
            CalcForce();

            rig.AddForce(auto_force);

            dataProxy.flyVO.AddFlyTime(time);
        }
        else
        {
            fly.SetFly(false);
            dataProxy.flyVO.AddFrozeTime(time);
        }

        velocity = rig.velocity;
    }

    private void CalcForce()
    {
        auto_force.x = -fly.transform.localPosition.x;
        auto_force.y = 0;
    }

    private void CalcHot()
    {
    }

    private void Update()
    {

    }

    private void Action_OnCollisionEnter2D(Collision2D coll)
    {
        var mItem = coll.gameObject.GetComponent<MItem>();
        if (mItem != null)
        {
            switch (mItem.itemType)
            {
                // Green items do nothing here. Ice items shrink away and cool the engine.
                case ItemType.GREEN:

                    break;
                case ItemType.RED:
                    GameOver();
                    break;
                case ItemType.ICE:
                    mItem.ScaleToDisappear();
                    dataProxy.flyVO.CoolEngine();
                    break;
                default:
                    break;
            }
        }
    }

    private void Action_OnBecameInvisible()
    {
        GameOver();
    }

    #endregion

    protected void AddItem()
    {
        if (gameState != G_PLAY)
        {
            return;
        }
        curTime += Time.deltaTime;

        dataProxy.flyVO.CalcSpeed();

        if (curTime >= nextTime)
        {
            // Subtracting the interval, rather than resetting to zero, carries leftover time into
            // the next wait.
            curTime -= nextTime;

            speed = dataProxy.flyVO.speed;

            // The spawn interval is 10 / speed: at speed 4 a batch comes every 2.5 s.
            nextTime = 10f / speed;

            var tm = creatorList2;
            // About half the time (RandInt(100) below 50) creatorList1 is used, otherwise
            // creatorList2. Every creator in the chosen list spawns one item.
            if (KRand.RandInt(100) < 50)
            {
                tm = creatorList1;
            }
            foreach (var t in tm)
            {
                t.CreateOne(itemContainer, itemPrefab, icePrefab, this.dataProxy.flyVO.speed, this.dataProxy.flyVO.maxDY);
            }
        }
    }

    protected void AddHolder()
    {
        if (gameState != G_PLAY)
        {
            return;
        }

        // The start holder always comes from the first creator of creatorList1.
        var mCreator = creatorList1[0];

        mCreator.CreateHolder(itemContainer, itemPrefab);
    }
}
