/*
 * Moves its object along local x at vx units per second, starting rightward when startRight is
 * set. Once x passes ±11 the direction flips. The position is still written on the frame that
 * crosses the limit, so the object can go slightly past it before turning.
 */
using UnityEngine;

public class FloatItem : MonoBehaviour
{
    /// <summary>
    /// 水平移动速度
    /// </summary>
    public float vx = 2.5f;

    protected float _vx = 0;

    public bool startRight = true;

    // Use this for initialization
    void Start()
    {
        if (this.startRight)
            this._vx = this.vx;
        else
            this._vx = -this.vx;
    }

    const int MAX_X = 11;
    // Update is called once per frame
    void Update()
    {
        var pos = transform.localPosition;

        pos.x += _vx * Time.deltaTime;

        if (pos.x > MAX_X)
        {
            this._vx = -vx;
        }

        if (pos.x < -MAX_X)
        {
            _vx = vx;
        }
        transform.localPosition = pos;
    }

    void OnBecameInvisible()
    {
    }
}
