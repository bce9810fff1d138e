using System;
using System.Collections;
using UnityEngine;

namespace RennoTo.Core
{
    /// <summary>
    /// Timers for code that is not a MonoBehaviour. Every timer is a coroutine on one shared runner
    /// object, which is made again if it was destroyed.
    /// </summary>
    public class KCoroutines : MonoBehaviour
    {
        private const string NAME = "RennoTo_KCoroutines";
        private static KCoroutines _instance = null;

        protected static KCoroutines Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject(NAME);
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<KCoroutines>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Runs cb once on the next frame.
        /// </summary>
        public static void NextFrame(Action cb)
        {
            Instance.StartCoroutine(DoNextFrame(cb));
        }

        /// <summary>
        /// Runs cb once after the given milliseconds of game time. The returned handle is for
        /// ClearTimeout.
        /// </summary>
        public static object SetTimeout(Action cb, float milliseconds)
        {
            return Instance.StartCoroutine(DoTimeout(cb, milliseconds / 1000f));
        }

        /// <summary>
        /// Stops a timer before it runs. A null handle, or one that has already run, is ignored.
        /// </summary>
        public static void ClearTimeout(object handle)
        {
            if (handle != null && _instance != null)
            {
                _instance.StopCoroutine((Coroutine)handle);
            }
        }

        private static IEnumerator DoNextFrame(Action cb)
        {
            yield return null;
            cb();
        }

        private static IEnumerator DoTimeout(Action cb, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            cb();
        }
    }
}
