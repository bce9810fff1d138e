using System;
using RennoTo;

/// <summary>
/// The store channel this build is for, the "Plat" of Resources/build/build.txt.
/// </summary>
public class KPlat
{
    /// <summary>
    /// Read from SSBuild, so SSBuild must be loaded first; the string is a KDisPlat name.
    /// </summary>
    public static KDisPlat curPlat
    {
        get
        {
            return (KDisPlat)Enum.Parse(typeof(KDisPlat), SSBuild.platString);
        }
    }
}
