using UnityEngine;

namespace KMono
{
    /// <summary>
    /// Base of the framework's behaviours: each instance gets its own monoId, and values pushed for
    /// it are kept apart from those of other instances.
    /// </summary>
    public class KMono : MonoBehaviour
    {
        private static int sMonoId = 0;

        private int _monoId = ++sMonoId;

        public int monoId
        {
            get
            {
                return _monoId;
            }
        }

        /// <summary>
        /// Keeps one value per key for this instance, in KFlag; a second push replaces the first.
        /// </summary>
        public void PushV<T>(string key, T v)
        {
            KFlag<T>.Instance.Push(VKey(key), v);
        }

        /// <summary>
        /// Takes the value pushed for this instance once; afterwards it returns default(T).
        /// </summary>
        public T PopV<T>(string key)
        {
            return KFlag<T>.Instance.Pop(VKey(key));
        }

        private string VKey(string key)
        {
            return monoId + "_" + key;
        }

        public void RemoveFromScene()
        {
            // Destroyed at the end of the frame, which runs OnDestroy and so leaves the facade.
            Destroy(gameObject);
        }
    }
}
