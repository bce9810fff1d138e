/*
 * Tweens a Color by running the shared curve on each of r, g, b and a into tmp.
 */
using UnityEngine;

public class KTweenColor : KBaseTweener<Color> 
{
	protected override void UpdatePercent(float per)
	{
		base.UpdatePercent (per);
		
		tmp.r = Func(per,start.r,end.r);
		tmp.g = Func(per,start.g,end.g);
		tmp.b = Func(per,start.b,end.b);
		tmp.a = Func(per,start.a,end.a);
	}
}
