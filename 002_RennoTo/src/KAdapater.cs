using UnityEngine;
using RennoTo.Util;

public class KAdapater : MonoBehaviour {

	public bool InAwake = true;
	public bool WH_3_2 = true;
	public bool WH_4_3 = false;

	public Vector2 offsetSize = Vector2.zero;
	public Vector2 offsetPosition = Vector2.zero;
	public Vector2 scale = Vector2.one;
	public bool updateNow = false;

	protected Vector2 rtSize;
	protected Vector2 rtPos;
	protected Vector2 rtScale;
	private RectTransform rt;

	void Awake ()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
		BackUp();
		ResetAdapater();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(updateNow)
		{
			updateNow = false;
			ResetAdapater();
		}
	}
	
	protected void BackUp()
	{
		rt = GetComponent<RectTransform>();
		rtSize = rt.sizeDelta;
		rtPos = rt.anchoredPosition;
		rtScale = rt.localScale;
	}
	
	/// <summary>
	/// Ratio checks by rounding to twelfths: 1024x768 gives 1.333, times 12 is 16 (4:3); 960x640
	/// gives 1.5, times 12 is 18 (3:2). 16:9 (21) and 16:10 (19) match neither.
	/// </summary>
	protected bool NeedReset()
	{
		float f = 1.0f * Screen.width/Screen.height;
		int wh = Mathf.RoundToInt(f*12);
		if(wh==16 && WH_4_3)
		{
			return true;
		}
		if(wh==18 && WH_3_2)
		{
			return true;
		}
		return false;
	}

	protected void ResetAdapater()
	{
		if(NeedReset() == false)
		{
			return;
		}
		// Offsets apply to the values saved in BackUp, so repeated resets through updateNow never
		// accumulate.
		Vector2 v2 = rtSize + offsetSize;
		rt.sizeDelta = v2;
		
		v2 = rtPos + offsetPosition;
		rt.anchoredPosition = v2;
		
		v2 = scale;
		rt.localScale = new Vector3(v2.x,v2.y,1);
	}
}
