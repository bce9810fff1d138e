// Stands in for DOTween: Init and the one shortcut the game calls, Transform.DOLocalMove, run as a
// linear move on the Unity stand-in's loop. The enums and delegates come from the fragment files
// in 002_RennoTo/src/DG.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween : ABSSequentiable
    {
        public float duration { get; protected set; }
        public float elapsed { get; protected set; }
        public bool isComplete { get; protected set; }

        internal abstract void Advance(float dt);
    }

    /// <summary>Moves one transform's local position from where it stood to a target.</summary>
    public class Tweener : Tween
    {
        private readonly Transform target;
        private Vector3 from;
        private readonly Vector3 to;
        private bool begun;

        internal Tweener(Transform target, Vector3 to, float duration)
        {
            this.target = target;
            this.to = to;
            this.duration = duration;
        }

        internal override void Advance(float dt)
        {
            if (target == null)
            {
                isComplete = true;
                return;
            }
            if (!begun)
            {
                begun = true;
                from = target.localPosition;
                if (onStart != null) onStart();
            }
            elapsed += dt;
            float p = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
            target.localPosition = from + (to - from) * p;
            isComplete = p >= 1;
        }
    }

    public class DOTween : IDOTweenInit
    {
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            return new DOTween();
        }

        public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity)
        {
            return this;
        }
    }

    /// <summary>Runs every tween once a frame on a hidden game object, as the library's own
    /// updater does.</summary>
    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner instance;
        private readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (instance == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenRunner>();
            }
            instance.tweens.Add(t);
        }

        void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                t.Advance(Time.deltaTime);
                if (t.isComplete) tweens.Remove(t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            var t = new Tweener(target, endValue, duration);
            TweenRunner.Add(t);
            return t;
        }
    }
}
