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
        // On iOS active exactly when InIOS is set; on every other platform when InAndroid is.
        bool b = Application.platform == RuntimePlatform.IPhonePlayer ? InIOS : InAndroid;
        gameObject.SetActive(b);
    }
}
