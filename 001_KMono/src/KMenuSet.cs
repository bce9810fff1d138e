using RennoTo;
using RennoTo.Util;
using KMono;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings panel whose toggle is inverted against KAudio.sfxEnable: on means sound effects are
/// off. It also opens a mail link.
/// </summary>
public class KMenuSet: KMono.KMono
{
    public Toggle u_toggle;

    private void Start()
    {
        u_toggle.isOn = !KAudio.sfxEnable;
    }

    public void OnSFXChange(bool selected)
    {
        KDebug.Print(selected);
        KAudio.sfxEnable = !selected;
    }

    public void OnOpenMail()
    {
        Application.OpenURL("mailto:support@studio.example");
    }
}
