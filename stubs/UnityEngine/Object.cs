// Stand-in for the Unity engine: objects, game objects, components and transforms, as the game's
// scripts use them. Transforms move in world axes; rotations are kept as angles and not applied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            GameObject copy = original.Copy(parent);
            copy.name = original.name + "(Clone)";
            copy.Wake();
            return copy;
        }

        // Takes effect at the end of the frame; the game destroys whole game objects only.
        public static void Destroy(Object obj)
        {
            if (obj != null) Engine.toDestroy.Add((GameObject)obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).transform.root.gameObject.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return Engine.Live<T>().FirstOrDefault(); }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Wake();
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T));
            component.gameObject = this;
            components.Add(component);
            (component as Behaviour)?.Refresh();
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        /// <summary>
        /// Inactive children are searched too, unlike Unity's GetComponentInChildren&lt;T&gt;(),
        /// which skips inactive game objects unless includeInactive is passed.
        /// </summary>
        public T GetComponentInChildren<T>() { return Subtree().SelectMany(o => o.components).OfType<T>().FirstOrDefault(); }

        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray(); }

        internal List<GameObject> Subtree()
        {
            List<GameObject> list = new List<GameObject> { this };
            foreach (Transform child in transform.children) list.AddRange(child.gameObject.Subtree());
            return list;
        }

        // Brings every behaviour below in line with its active state: Awake, OnEnable, OnDisable.
        internal void Wake()
        {
            foreach (GameObject o in Subtree())
                foreach (Behaviour b in o.components.OfType<Behaviour>().ToList()) b.Refresh();
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
            copy.transform.Attach(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            foreach (Component c in components.Where(c => !(c is Transform)))
                copy.components.Add(c.CopyTo(copy));
            foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

        internal virtual Component CopyTo(GameObject owner)
        {
            // MemberwiseClone keeps every reference field as it was, so a copied script still
            // points at the original's children and components. Unity's Instantiate remaps
            // serialized references within the copied hierarchy to the new copies.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        bool on = true;
        internal bool awoken, live, started;

        public bool enabled { get { return on; } set { on = value; Refresh(); } }
        public bool isActiveAndEnabled { get { return live; } }

        internal void Refresh()
        {
            if (Engine.loading || destroyed) return;
            bool active = gameObject.activeInHierarchy;
            if (active && !awoken) { awoken = true; Send("Awake"); }
            if (active && on && !live) { live = true; Send("OnEnable"); }
            else if (!(active && on) && live)
            {
                live = false;
                Send("OnDisable");
                if (!active) Engine.routines.RemoveAll(r => r.owner == this);
            }
        }

        // Calls the named message if this behaviour's class declares it, as Unity does.
        internal void Send(string message, params object[] args)
        {
            if (!messages.TryGetValue((GetType(), message), out MethodInfo method))
                messages[(GetType(), message)] = method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal override Component CopyTo(GameObject owner)
        {
            Behaviour copy = (Behaviour)base.CopyTo(owner);
            copy.awoken = copy.live = copy.started = false;
            return copy;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { Engine.Step(new Engine.Routine { owner = this, routine = routine }); }
    }

    public class Transform : Component
    {
        public Vector3 localPosition, localEulerAngles;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        // Setting the parent keeps the world position, as Unity's does.
        public Transform parent
        {
            get { return parentTransform; }
            set { Vector3 world = position; Attach(value); position = world; }
        }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }
        /// <summary>
        /// Both read and write the local angles, unlike Unity, where eulerAngles and rotation are
        /// world rotations that include the parents'; rotation here also has no getter.
        /// </summary>
        public Vector3 eulerAngles { get { return localEulerAngles; } set { localEulerAngles = value; } }
        public Quaternion rotation { set { localEulerAngles = value.eulerAngles; } }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Adds to the local position whatever the rotation, unlike Unity's default Space.Self,
        /// which moves along the object's own axes.
        /// </summary>
        public void Translate(Vector3 translation) { localPosition += translation; }

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }
    }
}
