using UnityEngine;
using UnityEngine.UI;

public enum KDisPlat
{
    AppStore,
    A_Google,
    A_QQ,
    A_Baidu,
    A_360,
}

public class KPlatAdapater : MonoBehaviour
{

    public bool InIOS = true;
    public bool InAndroid = false;

    void Awake()
    {
        // Active exactly when InAndroid is set, on every platform.
        bool b = false;
        b = InAndroid;
        gameObject.SetActive(b);
    }
}
