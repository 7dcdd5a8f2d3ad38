// A stand-in for the Unity engine, not the engine: objects, components and behaviours, run headless.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public string name;

        internal virtual bool Gone => false;

        /// <summary>
        /// True for an object that is not null and not destroyed.
        /// </summary>
        public static implicit operator bool(Object o) => o is not null && !o.Gone;

        /// <summary>
        /// The frame drops the object at its end.
        /// </summary>
        public static void Destroy(GameObject gameObject) => gameObject._destroyed = true;

        /// <summary>
        /// Fresh components of the same types, their public and [SerializeField] fields copied.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name) { layer = original.layer };
            copy.transform.position = position;

            foreach (var component in original._components.Skip(1))
            {
                var clone = copy.Add(component.GetType());

                foreach (var field in component.GetType().GetFields(Members).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                {
                    field.SetValue(clone, field.GetValue(component));
                }
            }

            return copy;
        }

        public static T[] FindObjectsOfType<T>() => Engine.objects.Where(o => o.Active).SelectMany(o => o._components).OfType<T>().ToArray();

        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _destroyed;
        private bool _active = true;

        public int layer;

        /// <summary>
        /// In the loaded scene, or outside it as a prefab.
        /// </summary>
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            Add(typeof(Transform));

            if (!prefab)
            {
                Engine.objects.Add(this);
            }
        }

        public Transform transform => (Transform)_components[0];

        public bool activeSelf => _active;

        internal bool Active => _active && !Gone && (transform.parent is null || transform.parent.gameObject.Active);

        internal override bool Gone => _destroyed || (transform.parent is not null && transform.parent.gameObject.Gone);

        public void SetActive(bool value) => _active = value;

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        internal Component Add(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component._gameObject = this;
            _components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;

        public Transform transform => _gameObject.transform;

        internal override bool Gone => _gameObject.Gone;

        public T GetComponent<T>() => _gameObject.GetComponent<T>();
    }

    /// <summary>
    /// A child's position follows its parent's position and z rotation.
    /// </summary>
    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 eulerAngles;

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + Turn(localPosition, parent.eulerAngles.z);
            set => localPosition = parent is null ? value : Turn(value - parent.position, -parent.eulerAngles.z);
        }

        private static Vector3 Turn(Vector3 v, float degrees)
        {
            float cos = MathF.Cos(degrees * MathF.PI / 180f), sin = MathF.Sin(degrees * MathF.PI / 180f);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool _started;

        /// <summary>
        /// Runs the routine at once up to its first yield, in the caller.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);

        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);

        /// <summary>
        /// Calls the script's method of that name, if any, while its object is active; an exception
        /// is printed on standard error, as the engine's console would.
        /// </summary>
        internal void Send(string method, params object[] args)
        {
            var info = GetType().GetMethods(Members).FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);

            try
            {
                if (gameObject.Active)
                {
                    info?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
                }
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
        }
    }

    public class ScriptableObject : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public static class SceneFile
    {
        /// <summary>
        /// Sets a field by name, private ones included, as loading a scene file does.
        /// </summary>
        public static T Set<T>(this T target, string field, object value)
        {
            var info = target.GetType().GetField(field, Object.Members) ?? throw new MissingFieldException(target.GetType().Name, field);
            info.SetValue(target, value);
            return target;
        }
    }
}
