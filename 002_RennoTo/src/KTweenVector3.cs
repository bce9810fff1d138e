/*
 * Tweens a Vector3 by running the shared curve on x, y and z into tmp.
 */
using UnityEngine;

public class KTweenVector3 : KBaseTweener<Vector3>
{
	
	protected override void UpdatePercent(float per)
	{
		base.UpdatePercent (per);
		
		tmp.x = Func(per,start.x,end.x);
		tmp.y = Func(per,start.y,end.y);
		tmp.z = Func(per,start.z,end.z);
	}
}
