/*
 * Rolls a Text's number from its current value toward targetInt over a time set by
 * limitIntPerSecond and capped by maxTime. Setting a new targetInt records the start value and the
 * duration. Update then interpolates and rounds each frame. ResetTargetInt jumps straight to a
 * value and stops any roll.
 */
using UnityEngine;
using RennoTo.Util;
using UnityEngine.UI;
using RennoTo;

public class KTyingText : MonoBehaviour {
	
	public float maxTime = 3;
	public int limitIntPerSecond=1;
	
	protected Text text;
	protected float time;
	protected float curTime;

	protected int _targetInt;
	protected int _startInt;
	protected int _curInt=-1;

	protected bool isChanged;
	
	protected int curInt
	{
		get{return _curInt;}
		set
		{
			_curInt=value;
			if( text != null )
			{
				text.text = _curInt.ToString();
			}
		}
	}
	
	void OnEnable(){
	}
	void Start () 
	{
		text = GetComponent<Text>();
		// Before this point the curInt setter skips the Text because it is null, so the target is
		// written here.
		curInt = targetInt;
	}

	public void ResetTargetInt(int v)
	{
		curInt=_targetInt=v;
		isChanged = false;
	}
	
	public int targetInt
	{
		get{return _targetInt;}
		set
		{
			if(_targetInt!=value)
			{
				_targetInt=value;
				OnValueChangeded();
			}
		}
	}

	protected void OnValueChangeded()
	{
		isChanged = true;
		
		// Starting from the shown value lets a new target set mid-roll continue from where the
		// number is.
		_startInt= curInt;
		curTime = 0;
		// A gap of 250 at 100 per second takes 2.5 s, then capped by maxTime.
		time = 1.0f * Mathf.Abs(targetInt - curInt) / limitIntPerSecond;
		time = Mathf.Min(time, maxTime);
	}
	
	protected void UpdateTime(float dt)
	{
		curTime += dt;
		float f = curTime / time;
		if(f >= 1)
		{
			isChanged=false;
			f=1;
		}
		// Halfway from 100 to 300, f 0.5 gives round(150 + 50), which is 200.
		curInt = Mathf.RoundToInt(targetInt * f + _startInt * (1 - f));
	}

	// Update is called once per frame
	void Update () 
	{
		if(isChanged && text != null)
		{
			UpdateTime(Time.deltaTime);
		}
	}
}
