/*
 * Flyer component. Each physics step it spins the top part, ten times faster while flying, and
 * turns the body back toward zero z rotation. Collisions and leaving the view are forwarded to the
 * collisionAction and becameInvisibleAction delegates, which a controller assigns.
 */
using DG.Tweening;
using RennoTo.Util;
using UnityEngine;

public class HFly : MonoBehaviour
{
    public Transform hTop;
    public System.Action<Collision2D> collisionAction;
    public System.Action becameInvisibleAction;

    public Vector3 vecRotate = Vector3.zero;

    public float rotateSpeed = 50;

    private float _rotateSpeed;

    protected bool lastFly = false;

    // Use this for initialization
    void Start()
    {
        this.SetFly(false);
    }

    private void FixedUpdate()
    {
        RotateTop();
        var vec = this.transform.localRotation.eulerAngles;
        // The z angle is mapped into the range -180 to 180 so the correction turns the short way.
        // It is then negated and halved: with no x or y rotation, a 40 degree tilt becomes 20,
        // then 10.
        if (vec.z > 180)
            vec.z = vec.z - 360;
        vec.z = -vec.z / 2;
        transform.Rotate(vec);
    }

    void OnSound()
    {

    }

    void RotateTop()
    {
        vecRotate.y = Time.fixedDeltaTime * _rotateSpeed;
        hTop.Rotate(vecRotate);
    }

    public void SetFly(bool b)
    {
        // The sound hook runs only when the flying state changes, not on every call.
        if (lastFly != b)
        {
            lastFly = b;
            OnSound();
        }
        if (b)
        {
            _rotateSpeed = rotateSpeed * 10;
        }
        else
        {
            _rotateSpeed = rotateSpeed;
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (collisionAction != null)
            collisionAction(coll);
    }

    void OnBecameInvisible()
    {
        KDebug.Print("HFLY OnBecameInvisible");
        if (becameInvisibleAction != null)
            becameInvisibleAction();
    }
}
