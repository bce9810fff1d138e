using UnityEngine;
using UnityEngine.UI;

namespace RennoTo.Util
{
    /// <summary>
    /// Extension methods on Unity objects.
    /// </summary>
    public static class KUnityExtension
    {
        /// <summary>
        /// Copies src's local position, rotation and scale and its active state onto target, for
        /// example onto a clone of src after it has been given a new parent.
        /// </summary>
        public static void CopyGameObjectProperties(this GameObject src, GameObject target)
        {
            Transform st = src.transform;
            Transform tt = target.transform;
            tt.localPosition = st.localPosition;
            tt.localRotation = st.localRotation;
            tt.localScale = st.localScale;
            target.SetActive(src.activeSelf);
        }

        /// <summary>
        /// Shows the sprite at the given Resources path and sizes the image to it.
        /// </summary>
        public static void SetSpriteWithSize(this Image img, string path)
        {
            img.sprite = KAssets.Load<Sprite>(path);
            img.SetNativeSize();
        }
    }
}
