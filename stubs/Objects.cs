// A plain stand-in for Unity's objects and components (UnityEngine), with only what the scripts,
// the example and the tests call. Engine.cs runs their frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            Dictionary<Object, Object> copies = new();
            Copy(original as GameObject ?? (original as Component).gameObject, parent, copies);
            // References inside the copy point at the copy's own parts, as in Unity.
            foreach (Component component in copies.Values.OfType<Component>())
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object value && copies.TryGetValue(value, out Object copy))
                            field.SetValue(component, copy);
            Engine.Awake(copies.Values.OfType<MonoBehaviour>());
            return (T)copies[original];
        }

        private static void Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.forward = original.transform.forward;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components)
                copy.components.Add((Component)(copies[component] = (Component)component.MemberwiseClone()));
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, copy.transform, copies);
        }

        /// <summary>
        /// Only a GameObject is destroyed in this stub. Destroying a component does nothing here,
        /// unlike Unity, which removes that component at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Unity destroys at the end of the frame.
            if (obj is GameObject gameObject) Engine.Doomed.Add(gameObject);
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Objects.Where(o => o.Live).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool asset, destroyed;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.Objects.Add(this);
        }

        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        // Runs and is found: in the loaded scene, active, and so are its parents.
        internal bool Live => !asset && !destroyed && activeSelf && (transform.parent?.gameObject.Live ?? true);
        internal bool Destroyed => destroyed || (transform.parent?.gameObject.Destroyed ?? false);

        /// <summary>
        /// Activating an object here runs no Awake, unlike Unity, which runs Awake on an object's
        /// behaviours the first time it becomes active.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public bool CompareTag(string value) => tag == value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new() { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new();
        private Transform _parent;
        private Vector3 _forward = new(0, 0, 1);

        // The parent's offset only: there is no rotation or scale.
        public Vector3 localPosition { get; set; }

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 forward { get => _forward; set => _forward = value.normalized; }

        public void Translate(Vector3 translation, Space relativeTo) => position += translation;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// In this stub, enabled is only stored: a disabled behaviour still gets Start and Update,
        /// unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// This returns nothing here, unlike Unity, which returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Schedule(gameObject, routine, true);
    }

    public class ScriptableObject : Object
    {
    }

    public class BoxCollider : Component
    {
        public Vector3 size;
    }

    // Device stand-ins: nothing is heard and nothing is simulated.
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying => false;

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class Rigidbody : Component
    {
    }

    public enum Space
    {
        World
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }
}
