/*
 * Tweens a float and keeps a static tag table that plays or pauses every tween sharing a tag. isOn
 * treats unknown tags as on, and Play and Pause default to the empty tag, which is also tweenTag's
 * default.
 */
using UnityEngine;
using System.Collections.Generic;


public class KTweener : KBaseTweener<float>
{
	protected static Dictionary<string ,bool> dic;
	
	static KTweener()
	{
		dic = new Dictionary<string, bool> ();
	}
	
	
	protected override void UpdatePercent(float per)
	{
		base.UpdatePercent (per);
		tmp = Func(per,start,end);
	}
	
	public static bool isOn(string tag)
	{
		bool b = true;
		if(!dic.TryGetValue(tag,out b))
		{
			b = true;
		}
		return b;
	}
	public static void Play(string tag="")
	{
		dic[tag] = true;
	}
	public static void Pause(string tag="")
	{
		dic[tag] = false;
	}
	
}
