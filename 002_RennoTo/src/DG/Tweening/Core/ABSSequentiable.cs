using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening.Core
{
    ///	<summary>
    /// Class all sequentiable classes inherit from
    /// </summary>
    public abstract class ABSSequentiable {

        /// <summary>The type of the Sequentiable</summary>
        internal TweenType tweenType;
        /// <summary>
        /// Where this item starts and ends inside the sequence holding it.
        /// </summary>
        internal float sequencedPosition;
        internal float sequencedEndPosition;
        /// <summary>Optional callbacks</summary>
        public TweenCallback onStart;
    }
}
