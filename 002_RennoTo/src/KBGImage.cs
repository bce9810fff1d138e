/*
 * Resizes this Image's RectTransform so the sprite keeps its aspect ratio while covering its
 * parent rect. Start caches the sprite and passes UpdateFix to KCoroutines.NextFrame.
 */
using UnityEngine;
using UnityEngine.UI;
using RennoTo.Util;
using RennoTo.Core;

public class KBGImage : MonoBehaviour 
{
	protected Sprite sprite;

	// Use this for initialization
	void Start () 
	{
		sprite = GetComponent<Image>().sprite;
		KCoroutines.NextFrame(UpdateFix);
	}
	
	void OnEnable()
	{
	}
	
	protected void UpdateFix()
	{
		if(gameObject != null && sprite != null && transform.parent != null )
		{
			Vector2 spriteSize = sprite.textureRect.size;
			Vector2 parentSize = (transform.parent as RectTransform).rect.size;
			KDebug.Print(spriteSize, parentSize, (transform.parent as RectTransform).rect);
			
			// The smaller ratio makes the result cover the parent: a 200x100 sprite in a 100x100
			// parent gives ratios 2 and 1, so scale is 1 and the size becomes 200x100.
			float scale = spriteSize.x / parentSize.x;
			float scaleY = spriteSize.y / parentSize.y;
			scale = Mathf.Min(scale, scaleY);
			parentSize.x = spriteSize.x / scale;
			parentSize.y = spriteSize.y / scale;
			(transform as RectTransform).sizeDelta = parentSize;
			
			KDebug.Print(parentSize);
		}
	}
}
