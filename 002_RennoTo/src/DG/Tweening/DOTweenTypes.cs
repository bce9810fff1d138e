/*
 * Declares shared value types for a tweening library. It holds enums for play, loop, path and
 * update settings, delegates for reading, writing and easing a tweened value, internal enums for
 * filtering and operations, and option structs for each kind of value. Nothing here runs; the
 * types only fix the names and numbers that other code must agree on. Option structs start with
 * zeroed fields, so a fresh PathOptions has mode Full3D and orientType None.
 */
using System;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public enum AutoPlay
    {
        None = 0,
        AutoPlaySequences = 1,
        AutoPlayTweeners = 2,
        /// <summary>
        /// All (3) is numerically AutoPlaySequences plus AutoPlayTweeners, though this enum has no
        /// Flags attribute.
        /// </summary>
        All = 3,
    }

    /// <summary>
    /// Bits start at 2, so bit 1 is unused. Axes combine with OR, e.g. X | Z is 10, and None (0)
    /// sets no axis.
    /// </summary>
    [Flags]
    public enum AxisConstraint
    {
        None = 0,
        X = 2,
        Y = 4,
        Z = 8,
        W = 16,
    }

    public interface IDOTweenInit
    {
        IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
    }

    public enum LogBehaviour
    {
        Default = 0,
        Verbose = 1,
        ErrorsOnly = 2,
    }

    public enum LoopType
    {
        Restart = 0,
        Yoyo = 1,
        Incremental = 2,
    }

    public enum PathMode
    {
        Full3D = 0,
        TopDown2D = 1,
        Sidescroller2D = 2,
    }

    public enum PathType
    {
        Linear = 0,
        CatmullRom = 1,
    }

    public enum TweenType
    {
        Tweener = 0,
        Sequence = 1,
        Callback = 2,
    }

    public enum UpdateType
    {
        Default = 0,
        Late = 1,
    }
}

namespace DG.Tweening.Core
{
    /// <summary>
    /// The out and in markers make getters covariant and setters contravariant, so a
    /// DOGetter&lt;string&gt; converts to DOGetter&lt;object&gt; and a DOSetter&lt;object&gt;
    /// converts to DOSetter&lt;string&gt;.
    /// </summary>
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate float EaseFunction(float time, float startValue, float changeValue, float duration, float overshootOrAmplitude, float period);
    public delegate void TweenCallback();
}

namespace DG.Tweening.Core.Enums
{
    internal enum FilterType
    {
        All = 0,
        TargetOrId = 1,
        DOGetter = 2,
    }

    internal enum OperationType
    {
        Complete = 0,
        Despawn = 1,
        Flip = 2,
        Goto = 3,
        Pause = 4,
        Play = 5,
        PlayForward = 6,
        PlayBackwards = 7,
        Rewind = 8,
        Restart = 9,
        TogglePause = 10,
        IsTweening = 11,
    }

    internal enum SpecialStartupMode
    {
        None = 0,
        SetLocalAxisRotationSetter = 1,
        SetLookAt = 2,
        SetShake = 3,
        SetPunch = 4,
        SetCameraShakePosition = 5,
    }

    internal enum UpdateMode
    {
        Update = 0,
        Goto = 1,
    }
}

namespace DG.Tweening.Plugins.Core
{
    public interface IPlugSetter<T1, out T2, TPlugin, out TPlugOptions>
    {
        DOGetter<T1> Getter();
        DOSetter<T1> Setter();
        T2 EndValue();
        TPlugOptions GetOptions();
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct ColorOptions
    {
        public bool alphaOnly;
    }

    public struct FloatOptions
    {
        public bool snapping;
    }

    public enum OrientType
    {
        None = 0,
        ToPath = 1,
        LookAtTransform = 2,
        LookAtPosition = 3,
    }

    /// <summary>
    /// With zeroed defaults no axis is locked, the path is open, lookAhead is 0 and both transforms
    /// are null.
    /// </summary>
    public struct PathOptions
    {
        public PathMode mode;
        public OrientType orientType;
        public AxisConstraint lockPositionAxis;
        public AxisConstraint lockRotationAxis;
        public bool isClosedPath;
        public Vector3 lookAtPosition;
        public Transform lookAtTransform;
        public float lookAhead;
        public bool hasCustomForwardDirection;
        public Quaternion forward;
        public bool useLocalPosition;
        public Transform parent;
        internal float startupZRot;
    }

    public struct QuaternionOptions
    {
        public bool beyond360;
        /// <summary>
        /// Internal fields can only be set inside this assembly, so code outside it leaves
        /// axisConstraint at None and up at zero.
        /// </summary>
        internal AxisConstraint axisConstraint;
        internal Vector3 up;
    }

    public struct RectOptions
    {
        public bool snapping;
    }

    public struct StringOptions
    {
        public bool scramble;
    }

    public struct Vector3ArrayOptions
    {
        public AxisConstraint axisConstraint;
        public bool snapping;
        internal float[] durations;
    }

    public struct VectorOptions
    {
        public AxisConstraint axisConstraint;
        public bool snapping;
    }
}
