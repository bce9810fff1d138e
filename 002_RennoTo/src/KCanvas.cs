/*
 * Scales this RectTransform so the target's height maps to a fixed design height, and converts
 * between screen and canvas units. Awake stores this object as the static Instance, and Start
 * calls Adjust once.
 */
using UnityEngine;
using RennoTo.Core;
using UnityEngine.UI;

public class KCanvas : MonoBehaviour 
{
	
	private int sx,sy;
	public RectTransform target;
	public float height = 720;
	protected float scale = 1.0f;
	
	
	private static KCanvas _instance;
	
	void Awake()
	{
		_instance = this;
	}
	
	void Start() 
	{
		Adjust();
	}
	
	
	protected void Adjust()
	{
		var rt = target;
		if(rt != null)
		{
			var size = rt.rect.size;
			// A target 1920x1080 with height 720 gives scale 1.5 and a size of 1280x720, shown at
			// 1.5 times.
			scale = size.y / height;
			
			size.y = height;
			size.x /= scale;
			
			rt = transform as RectTransform;
			
			rt.localScale = new Vector3(scale, scale, 1);
			// cavasSize stays zero until Adjust runs with a non-null target.
			_csize = size;
			rt.sizeDelta = size;
		}
	}
	
	static Vector2 _csize = Vector2.zero;
	
	public static Vector2 cavasSize
	{
		get{
			return _csize;
		}
	}
	
	public static KCanvas Instance
	{
		get{
			return _instance;
		}
	}
	
	
	public float ScreenToCanvas(float f)
	{
		return f / scale;
	}
	public float CanvasToScreen(float f)
	{
		return f * scale;
	}
	
	public Vector2 ScreenToCanvas(Vector2 v)
	{
		return v / scale;
	}
	public Vector2 CanvasToScreen(Vector2 v)
	{
		return v * scale;
	}

}
