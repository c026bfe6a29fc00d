// Stand-in for the Unity engine: Object, Component, Behaviour, MonoBehaviour and GameObject, with
// only the members that the game's scripts call. Engine.cs runs them by Unity's rules.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        internal virtual bool Dead => destroyed;

        // As in Unity, a destroyed Object compares equal to null.
        public static bool operator == (Object a, Object b)
        {
            bool a_null = (object)a == null || a.Dead, b_null = (object)b == null || b.Dead;
            return a_null || b_null ? a_null && b_null : ReferenceEquals (a, b);
        }

        public static bool operator != (Object a, Object b) => !(a == b);

        public override bool Equals (object other) => other is Object o ? this == o : other == null && Dead;

        public override int GetHashCode () => base.GetHashCode ();

        public static void Destroy (Object obj) => Engine.Destroy (obj);

        public static T Instantiate<T> (T original) where T : Object => Engine.Instantiate (original);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        internal override bool Dead => gameObject.destroyed;

        public T GetComponent<T> () => gameObject.GetComponent<T> ();

        public T[] GetComponentsInChildren<T> ()
        {
            var result = new List<T> ();
            GetComponentsInChildren (result);
            return result.ToArray ();
        }

        // Active objects only, this one and all below it.
        public void GetComponentsInChildren<T> (List<T> result)
        {
            result.Clear ();
            if (gameObject.activeInHierarchy)
            {
                Engine.Collect (gameObject, result);
            }
        }

        // Called on a copy made by Instantiate once its fields are copied.
        internal virtual void Cloned ()
        {
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// This returns nothing, where Unity's StartCoroutine returns a Coroutine handle. With no
        /// StopCoroutine here either, a running routine can only be ended together with the rest
        /// through StopAllCoroutines.
        /// </summary>
        public void StartCoroutine (IEnumerator routine) => Engine.StartCoroutine (this, routine);

        public void StopAllCoroutines () => Engine.StopCoroutines (this);
    }

    public sealed class GameObject : Object
    {
        internal bool active = true;
        internal GameObject parent;
        internal readonly List<GameObject> children = new List<GameObject> ();
        internal readonly List<Component> components = new List<Component> ();

        public GameObject () : this ("New Game Object")
        {
        }

        public GameObject (string name) : this (name, true)
        {
        }

        public GameObject (string name, params Type[] components) : this (name)
        {
            foreach (var type in components)
            {
                AddComponent (type);
            }
        }

        // A new object stands at the top of the scene; a copy made by Instantiate is placed there
        // only once it is whole.
        internal GameObject (string name, bool placed)
        {
            this.name = name;
            if (placed)
            {
                Attach (new Transform ());
                Engine.roots.Add (this);
            }
        }

        public Transform transform => (Transform)components [0];

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed && (parent == null || parent.activeInHierarchy);

        public void SetActive (bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            if (value)
            {
                Engine.Awake (this);
            }
            else
            {
                Engine.StopInactive ();
            }
        }

        public T AddComponent<T> () where T : Component => (T)AddComponent (typeof (T));

        // Adds first the components that RequireComponent names; a RectTransform replaces the
        // Transform.
        public Component AddComponent (Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes (typeof (RequireComponent), true))
            {
                foreach (var required in new[] { need.m_Type0, need.m_Type1, need.m_Type2 })
                {
                    if (required != null && !components.Exists (required.IsInstanceOfType))
                    {
                        AddComponent (required);
                    }
                }
            }

            var component = (Component)Activator.CreateInstance (type, true);
            // Any Transform type takes the place of the existing one, including a second plain
            // Transform, and copies its position, scale and angles. Unity refuses to add a
            // Transform to an object that already has one and returns null.
            if (component is Transform replacing)
            {
                replacing.localPosition = transform.localPosition;
                replacing.localScale = transform.localScale;
                replacing.eulerAngles = transform.eulerAngles;
                components.RemoveAt (0);
            }
            Attach (component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                Engine.Wake (behaviour);
            }
            return component;
        }

        internal void Attach (Component component)
        {
            component.gameObject = this;
            components.Insert (component is Transform ? 0 : components.Count, component);
        }

        public T GetComponent<T> ()
        {
            foreach (var component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }
    }
}
