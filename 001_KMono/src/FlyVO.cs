/*
 * Models one flight: a speed that rises along a piecewise-linear curve of flight time, and an
 * engine heat value that builds while flying and falls while cooling. AddFlyTime and AddFrozeTime
 * both advance flyTime, but only the first heats the engine, while CalcSpeed reads flyTime to
 * refresh speed and maxDY. MAX_HOT_TIME is static, so every instance shares its slow growth and
 * the hot and percent checks built on it.
 */
using UnityEngine;
using RennoTo.Util;

public class FlyVO{
    /// <summary>
    /// 是否正在游戏
    /// </summary>
    public bool isPlaying;
    /// <summary>
    /// 飞行时间
    /// </summary>
    public float flyTime;
    /// <summary>
    /// 发动机温度
    /// </summary>
    public float hotTime;
    /// <summary>
    /// 运动速度
    /// </summary>
    public float speed;
    
    public bool engineStoped;

    public static float MAX_HOT_TIME = 1.5f;
    /// <summary>
    /// Paired breakpoints: speed goes from SPEED[i-1] at TIME[i-1] to SPEED[i] at TIME[i]; past 150
    /// it keeps the last slope.
    /// </summary>
    private static int[] TIME = new int[]{ 0, 15, 35, 60, 95, 125, 150 };
    private static float[] SPEED = new float[] { 3, 5, 7, 9, 11, 12 ,13 };
    private int lastIdx;
    private float lastR;

    public FlyVO() {
        CalcSpeed();
        // The constructor's CalcSpeed moved lastIdx to 1; resetting it to 0 makes the next
        // CalcSpeed recompute segment 1 from scratch.
        lastIdx = 0;
        flyTime = 0.1f;
        lastR = TIME[1] / SPEED[0];
    }

    public void AddFlyTime(float t)
    { 
        flyTime += t;
        hotTime += t;
        MAX_HOT_TIME += t / 190;
    }

    public void CalcSpeed()
    {
        // Advances at most one segment per call; e.g. flyTime 25 in segment 15–35 gives lastR
        // (7-5)/20 = 0.1 and speed 5 + 0.1*10 = 6.
        if (lastIdx < TIME.Length - 1 && flyTime >= TIME[lastIdx])
        {
            lastIdx++;
            lastR = TIME[lastIdx] - TIME[lastIdx - 1];
            lastR = (SPEED[lastIdx] - SPEED[lastIdx - 1]) / lastR;
            KDebug.Print("index:", lastIdx, " lastR:", lastR);
        }
        speed = SPEED[lastIdx - 1] + lastR * (flyTime - TIME[lastIdx - 1]);
        // With speed 6, maxDY = (6-3+1)/2 = 2.
        maxDY = speed - SPEED[0] + 1;
        maxDY /= 2;
    }

    public bool isSuperHot
    {
        get {
            return hotTime >= MAX_HOT_TIME;
        }
    }

    public bool isHot
    {
        get {
            return hotTime > 0.75 * MAX_HOT_TIME;
        }
    }

    public void CoolEngine()
    {
        hotTime = 0;
    }

    /// <summary>
    /// 冷却时间会加速冷却
    /// </summary>
    /// <param name="t"></param>
    public void AddFrozeTime(float t)
    {
        flyTime += t;
        float per = enginePercent;
        // Percent 40 gives divisor 0.98, cooling slightly faster than real time; percent 100 gives
        // 1.4, cooling slower.
        if (per <= 50)
        {
            per = 0.9f + per / 500;
        }
        else {
            per = 1.0f + per / 250;
        }
        hotTime -= t / per;
        hotTime = Mathf.Max(hotTime, 0);
    }

    public float enginePercent
    {
        get {
            return 100.0f * hotTime / MAX_HOT_TIME;
        }
    }

    /// <summary>
    /// 上下运动的最大速度
    /// </summary>
    public float maxDY = 0;
}
