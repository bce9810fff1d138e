/*
 * Loading view that shows itself only while the pushed menu is "main" and hides for any other
 * pushed menu.
 */
using KMono.Feature;
using RennoTo.Util;
using UnityEngine;

public class KLoadingController : GBaseController
{
    protected override void InitNoticeList()
    {
        base.InitNoticeList();
        AddInterest(KConstants.Notice.MENU_PUSHED, OnMenuPushed);
    }

	protected void OnMenuPushed(string name, object body, string type)
	{
		// A body that is not a string becomes null, which also hides the view.
		var d = body as string;
		KDebug.Print("OnMenuPush:" , d);
		gameObject.SetActive(d == "main");
	}
}
