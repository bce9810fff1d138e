// Stands in for Unity: sprites, 2D bodies and the UI components that the scripts use. Nothing is
// drawn: each keeps the values that a renderer would show.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect { get; internal set; }
        public Rect textureRect { get { return rect; } }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    /// <summary>
    /// Moved by the loop's fixed step when not kinematic: forces, gravity (scaled) and drag change
    /// the velocity, which moves the transform.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool isKinematic { get; set; }
        public float drag { get; set; }
        public float mass { get; set; } = 1f;
        public float gravityScale { get; set; } = 1f;
        private Vector2 force;

        public void AddForce(Vector2 f)
        {
            force += f;
        }

        internal void Step(float dt)
        {
            if (isKinematic)
            {
                force = Vector2.zero;
                return;
            }
            var v = velocity + (force / mass + new Vector2(0, -9.81f) * gravityScale) * dt;
            v = v * (1f / (1f + dt * drag));
            velocity = v;
            force = Vector2.zero;
            transform.position = transform.position + (Vector3)(v * dt);
        }
    }

    public class Collision2D
    {
        private readonly GameObject other;

        public Collision2D(GameObject other) { this.other = other; }

        public GameObject gameObject { get { return other; } }
    }

    public static partial class StubHost
    {
        /// <summary>A blank sprite of the given size, as an imported image would give.</summary>
        public static Sprite NewSprite(string name, float width, float height)
        {
            return new Sprite { name = name, rect = new Rect(0, 0, width, height) };
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = sprite.rect.size;
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
    }

    public class Selectable : MonoBehaviour
    {
    }

    public class Slider : Selectable
    {
        private float _value;
        public float maxValue { get; set; } = 1f;

        /// <summary>Clamped to 0..maxValue, as the slider's handle would be.</summary>
        public float value
        {
            get { return _value; }
            set { _value = Mathf.Clamp(value, 0f, maxValue); }
        }
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }
}
