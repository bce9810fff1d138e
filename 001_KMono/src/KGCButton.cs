/*
 * Pulses the target's x and y scale between sto and sfrom over each loopTime cycle, and opens the
 * game center view when clicked.
 */
using UnityEngine;
using RennoTo.Social;

public class KGCButton : MonoBehaviour
{
    public GameObject target;

    public float sfrom = 1.0f;
    public float sto = 1.5f;
    public float loopTime = 2.0f;

    protected float curTime;

    private void Update()
    {
        curTime += Time.deltaTime;
        while (curTime >= loopTime)
            curTime -= loopTime;
        // p rises from 0 to 1 over the first half of the cycle and folds back to 0 in the second
        // half. At p = 0 the scale is sto; at p = 1 it is sfrom.
        float p = curTime / loopTime * 2;
        if (p >= 1)
            p = 2 - p;
        r_scale.x = r_scale.y = sfrom * p + sto * (1 - p);
        target.transform.localScale = r_scale;
    }

    protected Vector3 r_scale = Vector3.one;

    public void OnGCClick()
    {
        KGameSocial.GetInstance().ShowGamecenter();
    }
}
