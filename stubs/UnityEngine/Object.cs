// Stand-in for the Unity engine's objects (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): the members the game's scripts call. Engine.cs runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        // The scripts destroy only whole objects, with their children.
        public static void Destroy(Object obj)
        {
            // Destruction happens at once, where Unity waits for the end of the frame; a component
            // passed here is ignored, where Unity would remove it.
            if (obj is GameObject go && go != null)
            {
                go.destroyed = true;
                Engine.objects.Remove(go);
                go.components.ForEach(c => c.destroyed = true);
                go.transform.children.ForEach(child => Destroy(child.gameObject));
            }
        }

        public static void DontDestroyOnLoad(Object target) => Engine.kept.Add((GameObject)target);
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag; Unity would also call OnEnable or OnDisable on the object's scripts
        /// at once.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        // Finds an active object by name.
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));

        public void StartCoroutine(IEnumerator routine) => Engine.Advance(this, routine);

        public static void print(object message) => Console.WriteLine(message);
    }

    // Positions are world positions; a parent carries only whether its children are active.
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        Transform parentC;
        internal readonly List<Transform> children = new();

        public Transform parent
        {
            get => parentC;
            set
            {
                parentC?.children.Remove(this);
                parentC = value;
                parentC?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];

        public void LookAt(Transform target) => rotation.forward = target.position - position;
    }
}
