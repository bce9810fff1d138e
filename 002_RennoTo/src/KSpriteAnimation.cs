/*
 * Cycles an Image through sprites named prefix, index and suffix, from fromIdx to endInx at
 * frameRate frames per second. It fetches the sprite with KAssets.Load on every Update.
 */
using UnityEngine;
using UnityEngine.UI;
using RennoTo;

public class KSpriteAnimation :  MonoBehaviour
{
	public int frameRate = 10;
	
	public string spritePrefix = string.Empty;
	public string spriteSuffix = string.Empty;
	public int fromIdx = 1;
	public int endInx = 1;

	private float frameTime = 0;
	private int curIdx = 1;

	private Image img;
	private float dt=0;

	void Start ()
	{
		img = GetComponent<Image>();
		curIdx = fromIdx;
	}
	
	void Update () 
	{
		UpdateFrame();
	}

	private void UpdateFrame()
	{
		dt += Time.deltaTime;
		frameTime = 1.0f/frameRate;
		// The index advances at most one step per frame, and leftover time carries over: frameRate
		// 10 gives 0.1 s, so dt 0.25 advances once and keeps 0.15.
		if(dt > frameTime)
		{
			curIdx ++;
			dt -=frameTime;
		}
		if(curIdx > endInx)
		{
			curIdx = fromIdx;
		}
		img.sprite = KAssets.Load<Sprite>(spritePrefix+curIdx+spriteSuffix);
	}
}
