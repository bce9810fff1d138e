/*
 * Defines the item kinds and a behaviour that moves each item left at its speed while non-green
 * items bob up and down on a sine wave. The type setter recolours red and green items and resets
 * ice items to unit scale. Items are destroyed when they leave view on the left or finish
 * shrinking after ScaleToDisappear; the static paused flag freezes all of them.
 */
using UnityEngine;
using RennoTo.Util;

public enum ItemType {
    GREEN,
    RED,
    ICE
}

public class MItem : MonoBehaviour {

    protected float speed;
    /// <summary>
    /// Bob frequency, rerolled between 0.5 and 2 in Awake and in SetAll.
    /// </summary>
    protected float sTime = 1;
    protected ItemType type;

    /// <summary>
    /// Y轴，上下串动速度
    /// </summary>
    public float maxDY;
    public static bool paused = false;

    public SpriteRenderer render;
    public Rigidbody2D rig2d;

    private int lifeN = -1;
    protected float lifeTime;
    protected float dy;

    void Awake()
    {
        sTime = KRand.RandFloat(0.5f, 2f);
        type = ItemType.RED;
    }

    public ItemType itemType {
        get {
            return type;
        }
        // CreateOne sets the type after SetAll, so ice's unit scale replaces the random scale.
        set {
            type = value;
            switch (type)
            {
                case ItemType.GREEN:
                    render.color = new Color32(0x78, 0xFF, 0x4B, 0xFF);
                   break;
                case ItemType.RED:
                    render.color = new Color32(0xFF, 0x19, 0x50, 0xFF);
                    break;
                case ItemType.ICE:
                    transform.localScale = Vector3.one;
                    break;
            }
        }
    }
    public void SetAll(float px, float py, float sx,float sy, float speed = 3, float maxDY = 0)
    {
        Vector3 pos = Vector3.zero;
        pos.x = px;
        pos.y = py;
        transform.localPosition = pos;

        pos = Vector3.one;
        pos.x = sx;
        pos.y = sy;
        // Mass follows area, e.g. scale 2 by 1 gives 0.8.
        SetMass(sx * sy * 0.4f);

        this.speed = speed;
        transform.localScale = pos;

        sTime = KRand.RandFloat(0.5f, 2f);
        // Bob amplitude is 60% to 120% of the given value.
        this.maxDY = maxDY * KRand.RandFloat(0.6f,1.2f);
    }

    /// <summary>
    /// 设置质量
    /// </summary>
    /// <param name="m">质量值</param>
    /// <param name="g">重力</param>
    public void SetMass(float m, float g = 0)
    {
        // Without a Rigidbody2D this does nothing.
        if (rig2d != null)
        {
            rig2d.mass = m;
            rig2d.gravityScale = g;
        }
        
    }

    protected float RandY()
    {
        // Green items keep the last dy, zero unless set, so they move straight.
        if (type != ItemType.GREEN)
        {
            dy = maxDY * Mathf.Sin(sTime * lifeTime) * Time.fixedDeltaTime;
        }
        return dy;
    }

    void FixedUpdate()
    {
        if(paused) return;

        lifeTime += Time.fixedDeltaTime;
        Vector3 pos = transform.localPosition;
        // Inside FixedUpdate, Unity returns the fixed step here, so this matches lifeTime.
        pos.x -= speed * Time.deltaTime;
        pos.y += RandY();
        transform.localPosition = pos;

        if (_scaleToDisappear)
        {
            pos = transform.localScale;
            // Shrinks 2 units per second per axis; a scale of 1.9 reaches 0.1 in about 0.9 s.
            float f = Time.deltaTime * 2;
            pos.x -= f;
            pos.y -= f;
            if (pos.x < 0.1f)
            {
                Destroy(gameObject);
            }
            transform.localScale = pos;
        }
        
    }

    void OnBecameInvisible()
    {
        // Only items gone off the left edge are destroyed, so ones not yet visible on the right
        // survive.
        if (transform.localPosition.x < 0)
        {
            Destroy(gameObject);
        }
    }

    private bool _scaleToDisappear;
    /// <summary>
    /// Sets the flag FixedUpdate reads to start shrinking.
    /// </summary>
    public void ScaleToDisappear()
    {
        _scaleToDisappear = true;

    }
}
