// A stand-in for the Unity engine, not the engine: what a renderer would show, kept as plain data.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
        public bool flipY;
    }

    public class LineRenderer : Component
    {
        /// <summary>
        /// Holds exactly two points and has no positionCount, unlike Unity's LineRenderer, where
        /// the number of points can be set.
        /// </summary>
        private readonly Vector3[] _positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => _positions[index] = position;

        public Vector3 GetPosition(int index) => _positions[index];
    }

    public class RectTransform : Component
    {
        public Vector2 offsetMax;
    }

    /// <summary>
    /// Orthographic, orthographicSize half the view's height, on a screen of 800 x 600 pixels.
    /// </summary>
    public class Camera : Component
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// Returns any Camera found, tagged or not, unlike Unity, where Camera.main is the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();

        public Ray ScreenPointToRay(Vector3 pixel)
        {
            Vector3 p = transform.position;
            return new Ray(new Vector3(p.x + (pixel.x / 400f - 1f) * orthographicSize * 4f / 3f, p.y + (pixel.y / 300f - 1f) * orthographicSize, p.z), new Vector3(0f, 0f, 1f));
        }
    }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public class AnimationClip : Object
    {
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips;
    }

    /// <summary>
    /// Plays one state, named after a clip, and calls the clip's events as its time passes them.
    /// </summary>
    public class Animator : Component
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        private string _state;
        private float _time;

        /// <summary>
        /// Starts as the controller's first clip.
        /// </summary>
        public string currentState => _state ?? runtimeAnimatorController.animationClips[0].name;

        public void Play(string stateName)
        {
            _state = stateName;
            _time = 0f;
        }

        internal void Step()
        {
            float from = _time;
            _time += Time.deltaTime;
            var clip = runtimeAnimatorController.animationClips.FirstOrDefault(c => c.name == currentState);

            foreach (var e in clip?.events ?? new AnimationEvent[0])
            {
                if (e.time > from && e.time <= _time)
                {
                    foreach (var script in gameObject._components.OfType<MonoBehaviour>())
                    {
                        script.Send(e.functionName);
                    }
                }
            }
        }
    }
}

namespace UnityEngine.Tilemaps
{
    public class Tilemap : Component
    {
        public Color color;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private Action _listeners;

        public void AddListener(Action call) => _listeners += call;

        public void Invoke() => _listeners?.Invoke();
    }
}
