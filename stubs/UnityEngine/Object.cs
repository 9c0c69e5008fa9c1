// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and
// Transform, as plain C# objects that the Host loop (Host.cs) runs. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
        public static implicit operator bool(Object o) { return Alive(o); }
        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? (object)a == (object)b : true; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }
        internal Object Copy() { return (Object)MemberwiseClone(); }

        public static Object Instantiate(Object original) { return Host.Clone(original); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Host.Clone(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj) { Host.Destroy(obj); }
        public static void Destroy(Object obj, float t) { Host.Later(null, null, t, -1, () => Host.Destroy(obj)); }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public void SetActive(bool value)
        {
            active = value;
            if (!value) Host.Deactivated();
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T) return (T)(object)c;
            return default(T);
        }

        internal Component GetComponent(Type type)
        {
            return components.Find(c => type.IsInstanceOfType(c));
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public void SendMessage(string methodName, object value = null) { Host.Send(this, methodName, value); }

        /// <summary>
        /// Compares the whole name here, so a name with '/' only matches an object named that way;
        /// Unity reads such a name as a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name) { return Host.objects.Find(o => o.name == name && o.activeInHierarchy); }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// A tag that no object carries gives null here even when the tag was never defined, unlike
        /// Unity, which throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Host.objects.Find(o => o.tag == tag && o.activeInHierarchy); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Host.objects.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public Collider collider { get { return gameObject.collider; } }
        public Renderer renderer { get { return gameObject.renderer; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        /// <summary>
        /// Inactive objects on the way up are searched here too, whereas Unity's
        /// GetComponentInParent without includeInactive returns components of active objects only.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started, enableSeen;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Writes straight to the console, whereas Unity's print logs through Debug.Log.
        /// </summary>
        public static void print(object message) { Console.WriteLine(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine, routine.GetType().Name); }

        public Coroutine StartCoroutine(string methodName)
        {
            if (!gameObject.activeInHierarchy) return Host.StartRoutine(this, null, methodName);
            return Host.StartRoutine(this, (IEnumerator)Host.Call(this, methodName, null), methodName);
        }

        public void Invoke(string methodName, float time) { Host.Later(this, methodName, time, -1, null); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.Later(this, methodName, time, repeatRate, null); }
        public void CancelInvoke(string methodName) { Host.Cancel(this, methodName); }
    }

    public sealed class Coroutine { }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // Setting the parent keeps the world pose, as Unity does.
        public Transform parent
        {
            get { return parentTransform; }
            set { Vector3 p = position; Quaternion r = rotation; Attach(value); position = p; rotation = r; }
        }

        internal void Attach(Transform newParent)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public Vector3 position
        {
            // Parent scale plays no part here, unlike Unity, where a parent's scale stretches the
            // child's offset; only parent position and rotation carry the pose.
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Transform FindChild(string name) { return children.Find(c => c.name == name); }
        public Transform GetChild(int index) { return children[index]; }
        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.magnitude > 0) rotation = Quaternion.LookRotation(direction);
        }

        public void Translate(float x, float y, float z, Space relativeTo)
        {
            Vector3 move = new Vector3(x, y, z);
            position = position + (relativeTo == Space.World ? move : rotation * move);
        }

        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
    }
}
