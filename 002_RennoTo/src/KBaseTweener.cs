/*
 * Base for frame-driven tweens. StartTween arms the tween, and Update advances time while the tag
 * is on. UpdateTime turns elapsed time into a 0..1 percent, the per-type UpdatePercent writes the
 * value into tmp, and updateAction receives tmp each step. Stop runs both on start and on finish,
 * and tells endAction whether a run was playing.
 */
using UnityEngine;
using System;

public delegate float TweenAction(float percent);
public delegate void Func_Ptr();

public class KBaseTweener<T> : MonoBehaviour
{
	public float duration = 0.1f;
	public T start;
	public T end;
	public T tmp;
	public string tweenTag = string.Empty;
	public Action<bool> endAction;

	public float percent {get;protected set;}
	public float offsetValue {get;protected set;}
	
	protected float curTime;
	
	public Action<T> updateAction;
	
	public TweenAction realTweenFunc;
	
	private static TweenAction LinearTween = delegate(float percent){
		return percent;
	};
	
	public bool isPlaying{get;protected set;}
	public bool tweenValid;
	
	protected virtual void PreStart()
	{
	}
	
	public void StartTween(Action<T> upA=null)
	{
		Stop();
		if(upA!=null)
		{
			updateAction = upA;
		}
		if (realTweenFunc == null)
		{
			realTweenFunc=LinearTween;
		}
		PreStart ();
		isPlaying = true;
		
	}
	
	public void Stop()
	{
		bool old = isPlaying;
		isPlaying=false;
		curTime = 0;
		if (endAction != null)
		{
			endAction (old);
		}
	}
	
	protected void UpdateTime(float dt)
	{
		curTime += dt;
		// Clamping lets the last step land exactly on end with the linear curve: duration 0.5 and
		// curTime 0.6 give percent 1, not 1.2.
		if (curTime >= duration)
		{
			percent = 1;
		}
		else
		{
			percent = curTime / duration;
		}
		
		UpdatePercent (percent);
		
		if (updateAction != null)
		{
			updateAction (tmp);
		}
		if(percent>=1)
		{
			Stop();
		}
	}
	
	protected float Func(float percent,float st ,float end)
	{
		float f = st + (end - st) * realTweenFunc (percent);
		
		return f;
	}
	
	protected virtual void UpdatePercent(float per)
	{
		offsetValue = Func (per, 0, 1);
	}
	
	void Start () 
	{
		// tmp is created here, so for value types it starts at the default, e.g. 0 for float.
		tmp=Activator.CreateInstance<T>();
	}
	void Update () 
	{
		// KTweener.isOn returns true for tags it has never seen, so a tween with an unregistered
		// tag still runs.
		tweenValid = isPlaying && KTweener.isOn(tweenTag);
		
		if(tweenValid)
		{
			UpdateTime(Time.deltaTime);
		}
	}
}
