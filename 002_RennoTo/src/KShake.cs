/*
 * Moves the RectTransform back and forth between posEnd and posStart in a triangle wave, one round
 * trip per loopTime, advanced in FixedUpdate.
 */
using UnityEngine;
using RennoTo;

public class KShake : MonoBehaviour
{
	public Vector3 posStart;
	public Vector3 posEnd;
	public float loopTime=2;
	
	protected RectTransform target;
	protected float curTime;
	
	void Start()
	{
		target = GetComponent<RectTransform>();
	}
	
	void FixedUpdate()
	{
		curTime += Time.fixedDeltaTime;
		OnShake();
	}
	

	void OnShake()
	{
		Vector3 v = Vector3.zero;
		while(curTime>=loopTime)
		{
			curTime-=loopTime;
		}

		// With loopTime 2, curTime 0.5 gives f 0.5, and curTime 1.5 gives 1.5, which folds back to
		// 0.5. f 0 is posEnd and f 1 is posStart.
		float f = curTime / loopTime *2;
		if(f >= 1)
		{
			f=2-f;
		}

		v.x = posStart.x * f + posEnd.x * (1-f);
		v.y = posStart.y * f + posEnd.y * (1-f);
		v.z = posStart.z * f + posEnd.z * (1-f);

		target.anchoredPosition = v;
	}
}
