// Stand-in for the Unity engine: objects, components and behaviours as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
        public static void Destroy(Object obj) { if (obj) Engine.doomed.Add(obj); }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            // Creating the component calls no Awake or OnEnable, unlike Unity's AddComponent,
            // which calls them at once.
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        /// <summary>Calls the method on every script of this object, disabled ones too.</summary>
        public void SendMessage(string methodName)
        {
            // A method that no script has is skipped silently, unlike Unity, where the default
            // RequireReceiver option logs an error.
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour) Engine.Call((MonoBehaviour)c, methodName);
        }

        public static GameObject Find(string name) { return Engine.scene.Find(g => g.name == name && !g.destroyed); }
        /// <summary>
        /// A tag that no object has just gives null, with no check that the tag is defined, unlike
        /// Unity, which throws for an undefined tag.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return Engine.scene.Find(g => g.tag == tag && !g.destroyed); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public GUITexture guiTexture { get { return gameObject.guiTexture; } }
        public GUIText guiText { get { return gameObject.guiText; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public Collider collider { get { return gameObject.collider; } }
        public Animation animation { get { return gameObject.animation; } }
        public AudioSource audio { get { return gameObject.audio; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so changing it calls no OnEnable or OnDisable, unlike Unity's
        /// enabled property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Run(this, routine); }
        public Coroutine StartCoroutine(string methodName, object value) { return Engine.Call(this, methodName, value); }
        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal double until;
        internal long tick, frame;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    public sealed class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        Quaternion local = Quaternion.identity;
        Transform up_;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>Setting a parent keeps the local values (the host builds levels this way).</summary>
        public Transform parent
        {
            get { return up_; }
            // Unlike this setter, Unity's parent setter keeps the world position and changes the
            // local values.
            set
            {
                if (up_ != null) up_.children.Remove(this);
                up_ = value;
                if (value != null) value.children.Add(this);
            }
        }

        public Quaternion localRotation { get { return local; } set { local = value.Normalized(); } }
        Vector3 lossyScale { get { return up_ == null ? localScale : Vector3.Scale(up_.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return up_ == null ? localPosition : up_.TransformPoint(localPosition); }
            set { localPosition = up_ == null ? value : Vector3.Scale(Quaternion.Inverse(up_.rotation) * (value - up_.position), Inv(up_.lossyScale)); }
        }

        public Quaternion rotation
        {
            get { return up_ == null ? local : up_.rotation * local; }
            set { local = up_ == null ? value.Normalized() : Quaternion.Inverse(up_.rotation) * value.Normalized(); }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return local.eulerAngles; } set { local = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
        internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        internal Vector3 Size(Vector3 s) { var l = lossyScale; return new Vector3(Math.Abs(s.x * l.x), Math.Abs(s.y * l.y), Math.Abs(s.z * l.z)); }
        static Vector3 Inv(Vector3 s) { return new Vector3(1 / s.x, 1 / s.y, 1 / s.z); }

        public void Rotate(Vector3 eulerAngles) { localRotation = local * Quaternion.Euler(eulerAngles); }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
