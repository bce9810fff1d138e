using DG.Tweening;
using RennoTo.Core;
using KMono;
using UnityEngine;
using UnityEngine.UI;

public class KToggleSet: KMono.KMono
{
    public Toggle u_Toggle;

    public Transform u_Container;

    public int startAngle = 0;
    public int endAngle = 90;

    public int radius = 100;

	public bool autoHide = true;

    public float hideTime = 5;

    public float duration=0.1f;

    protected object autoHideObject;

    protected bool _show = false;
	
	public bool isShow
	{
		get{return _show;}
	}

    private void Start()
    {

    }

    public void OnClick()
    {
        Show(!_show);
    }

    public void Show(bool show)
    {
        _show = show;
        if (show)
        {
            _Show();
        }
        else
        {
            _Hide();
        }
    }

    /// <summary>
    /// Spreads the children over an arc from startAngle to endAngle at the given radius. A single
    /// child sits at startAngle.
    /// </summary>
    protected void _Show()
    {
        KCoroutines.ClearTimeout(autoHideObject);
        int num = u_Container.childCount;
        float fAngle;
        Vector3 osv = Vector3.zero;
        DoEveryChild((i, ct) =>
        {
            ct.gameObject.SetActive(true);
            // The step is a float, so the last child lands on endAngle. With 0 to 90 and 5 children
            // the step is 22.5; with 3 children it is 45.
            fAngle = startAngle + (endAngle - startAngle) / (float)Mathf.Max(num - 1, 1) * i;
            fAngle = (float)((fAngle * System.Math.PI) / 180);

            osv.y = radius * Mathf.Sin(fAngle);
            osv.x = radius * Mathf.Cos(fAngle);
            ct.DOLocalMove(osv, duration);
        });

        // Each show restarts the auto-hide timer, which then calls Show(false) so that _show stays
        // in step.
        if (autoHide)
        {
            autoHideObject = KCoroutines.SetTimeout(() =>
            {
                Show(false);
            }, hideTime * 1000);
        }
    }

    protected void _Hide()
    {
        KCoroutines.ClearTimeout(autoHideObject);
        this.autoHideObject = null;

        Vector3 tgV = Vector3.zero;
        DoEveryChild((i, ct) =>
        {
            // Children are kept active while they slide back, and are only turned off after the
            // tween's duration.
            ct.gameObject.SetActive(true);
            ct.DOLocalMove(tgV, duration);
        });

        // This timer is kept in autoHideObject, so a show started within duration cancels it and
        // its children stay on.
        autoHideObject = KCoroutines.SetTimeout(() =>
        {
            DoEveryChild((i, ct) =>
            {
                ct.gameObject.SetActive(false);
            });
        }, duration * 1000);
    }

    protected void DoEveryChild(System.Action<int, Transform> cb)
    {
        int i = 0;
        int num = u_Container.childCount;
        for (i = 0; i < num; i++)
        {
            var tc = u_Container.GetChild(i);
            if (cb != null)
                cb(i, tc);
        }
    }

    /// <summary>
    /// Clears the pending auto-hide so it does not run after this object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        KCoroutines.ClearTimeout(this.autoHideObject);
    }
}
