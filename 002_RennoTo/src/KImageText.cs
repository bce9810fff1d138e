/*
 * Shows a string as a row of child Images, one per character. Each sprite path is built from the
 * prefix, a string for the character and the suffix. Setting text calls UpdateContent only when
 * the value changes, and null is stored as empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using KMono;
using RennoTo.Util;

public class KImageText : MonoBehaviour
{
    public Image imagePrefab;
    public String spritePrefix = String.Empty;
    public String spriteSuffix = String.Empty;
    protected String _text;
    public SAction<String, char> spriteCharAction = null;

    public String text
    {
        get
        {
            return _text;
        }
        set
        {
            // The check compares the raw value, so setting null while the text is empty still
            // stores empty and rebuilds once.
            if (_text != value)
            {
                _text = value;
                if (_text == null)
                {
                    _text = String.Empty;
                }
                UpdateContent();
            }
        }
    }

    protected void UpdateContent()
    {
        Image cimg;
        // Grows by cloning imagePrefab and copying its properties. Shrinks by destroying images
        // from the front, so the remaining images shift toward index 0 and are then ordered by
        // SetSiblingIndex.
        while (childImages.Count < text.Length)
        {
            Image child = Instantiate<Image>(imagePrefab);
            child.transform.SetParent(transform);
            imagePrefab.gameObject.CopyGameObjectProperties(child.gameObject);
            childImages.Add(child);
        }
        while (childImages.Count > text.Length)
        {
            cimg = childImages[0];
            childImages.RemoveAt(0);
            Destroy(cimg.gameObject);
        }

        for (int i = 0; i < text.Length; i++)
        {
            cimg = childImages[i];
            cimg.transform.SetSiblingIndex(i);

            string s = GetSpritePath(text[i]);
            cimg.SetSpriteWithSize(s);
        }
    }

    protected List<Image> childImages = new List<Image>();
    protected string GetSpritePath(char c)
    {
        string s = spritePrefix + GetCharString(c) + spriteSuffix;
        return s;
    }
    /// <summary>
    /// When spriteCharAction is set, its result replaces the character in the path; otherwise the
    /// character itself is used.
    /// </summary>
    protected String GetCharString(char c)
    {
        if (spriteCharAction != null)
        {
            return spriteCharAction(c);
        }
        return c.ToString();
    }
}
