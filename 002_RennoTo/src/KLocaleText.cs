/*
 * Fills the Text on this object with the localized string for key. Start caches the Text and fills
 * it, and SetKey changes the key and fills it again. Before Start, SetKey only stores the key
 * because t is still null. Exceptions from the lookup are logged, not thrown.
 */
using RennoTo.Util;
using System;
using UnityEngine;
using UnityEngine.UI;

public class KLocaleText : MonoBehaviour
{

    protected Text t;
    public String key = String.Empty;

    void Awake()
    {
    }

    void Start()
    {
        t = GetComponent<Text>();
        UpdateString();
    }

    public void SetKey(String key)
    {
        this.key = key;
        UpdateString();
    }

    protected void UpdateString()
    {
        try
        {
            if (t != null)
            {
                t.text = KLocale.LocaleString(key);
            }
        }
        catch (Exception ex)
        {
            KDebug.Print("key:", key, ex);
        }
    }

}
