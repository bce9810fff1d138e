using UnityEngine;

namespace RennoTo
{
    /// <summary>
    /// Loads assets by their path under a Resources folder.
    /// </summary>
    public class KAssets
    {
        public static T Load<T>(string path) where T : Object
        {
            return Resources.Load<T>(path);
        }
    }
}
