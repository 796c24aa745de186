// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour (Unity 4.6):
// the object model, its lifecycle messages (called by reflection, as Unity does), Instantiate,
// Destroy, SendMessage, coroutines and Invoke. The frame loop itself is in StandIn.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

    public class Object {
        internal bool m_Destroyed;
        internal bool m_PendingDestroy;
        string m_Name = "";
        public HideFlags hideFlags;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
        public static bool operator ==(Object a, Object b) {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives the bare name, whereas Unity's Object.ToString appends the type in parentheses, as
        /// in "Cube (UnityEngine.GameObject)". Log output and string comparisons built on ToString
        /// therefore differ from Unity.
        /// </summary>
        public override string ToString() { return name; }

        public static Object Instantiate(Object original) {
            return Engine.Clone(original, null, null);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            return Engine.Clone(original, position, rotation);
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target) {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
        }
        public static Object FindObjectOfType(Type type) {
            foreach (Object o in FindObjectsOfType(type)) return o;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type) { return Find(type, false); }
        internal static Object[] Find(Type type, bool inactive) {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.Objects.ToArray()) {
                if ((!inactive && !go.activeInHierarchy) || !go) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
                foreach (Component c in go.m_Components)
                    if (type.IsInstanceOfType(c) && c) found.Add(c);
            }
            return found.ToArray();
        }
        public static T[] FindObjectsOfType<T>() where T : Object {
            return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
        }
    }

    [Flags] public enum HideFlags { None = 0, HideInHierarchy = 1 }
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object {
        internal List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroy;
        internal bool m_IsAsset;
        Transform m_Transform;
        /// <summary>
        /// A plain field in this stub, so any string can be stored and CompareTag is ordinary
        /// string equality. Unity throws when a tag not defined in the project is assigned, and
        /// logs an error when CompareTag is given such a tag.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is accepted here, whereas Unity reports an error for a layer outside 0 to 31.
        /// The physics stub still turns the value into a 1 &lt;&lt; layer mask, and C# uses only
        /// the low five bits of the shift count there, so layer 32 is tested as if it were layer 0.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components) {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Engine.Objects.Add(this);
            if (components != null) foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(bool asset) {
            m_IsAsset = asset;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public bool activeInHierarchy {
            get {
                if (m_IsAsset || m_Destroyed) return false;
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value) {
            if (value == m_ActiveSelf) return;
            List<GameObject> before = Engine.ActiveTree(this);
            m_ActiveSelf = value;
            if (value) Engine.Activated(before, this); else Engine.Deactivated(before);
        }

        public bool CompareTag(string t) { return tag == t; }

        public Component AddComponent(Type type) {
            if (type == typeof(Transform)) return m_Transform;
            Component c = (Component)Activator.CreateInstance(type);
            c.m_GameObject = this;
            if (c is MonoBehaviour) Engine.Deserialize(c);
            m_Components.Add(c);
            foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true)) {
                RequireComponent r = (RequireComponent)a;
                foreach (Type need in new Type[] { r.m_Type0, r.m_Type1 })
                    if (need != null && typeof(Component).IsAssignableFrom(need) && GetComponent(need) == null) AddComponent(need);
            }
            if (activeInHierarchy) Engine.Awaken(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }

        public Component GetComponent(Type type) {
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type) { return GetComponent(Engine.FindType(type)); }
        public Component[] GetComponents(Type type) { return transform.GetComponents(type); }
        public T[] GetComponents<T>() { return transform.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return transform.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return transform.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>() { return transform.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return transform.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type) { return transform.GetComponentsInChildren(type); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return transform.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return transform.GetComponentInParent<T>(); }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) {
            if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) {
            bool any = false;
            foreach (Transform t in transform.GetComponentsInChildren<Transform>()) any |= Engine.Send(t.gameObject, methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        /// <summary>
        /// This stub has no value parameter and always sends null. Unity's SendMessageUpwards also
        /// takes a value to pass to the receivers, so a call that supplies one has no matching
        /// overload here.
        /// </summary>
        public void SendMessageUpwards(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
            bool any = false;
            for (Transform t = transform; t != null; t = t.parent) any |= Engine.Send(t.gameObject, methodName, null);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) {
            if (name.Contains("/")) {
                string[] parts = name.TrimStart('/').Split('/');
                foreach (GameObject go in Engine.Objects)
                    if (go.transform.parent == null && go.name == parts[0] && go.activeInHierarchy) {
                        Transform t = go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                        if (parts.Length == 1) return go;
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            foreach (GameObject go in Engine.Objects)
                if (go.name == name && go.activeInHierarchy && !go.m_PendingDestroy) return go;
            return null;
        }

        // The Unity 4 shortcuts.
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }
    }

    public class Component : Object {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        public bool CompareTag(string t) { return m_GameObject.tag == t; }
        internal virtual void OnEngineAwake() { }

        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
        public Component[] GetComponents(Type type) {
            return m_GameObject.m_Components.FindAll(c => type.IsInstanceOfType(c) && !c.m_Destroyed).ToArray();
        }
        public T[] GetComponents<T>() { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c); }
        public Component GetComponentInChildren(Type type) {
            Component[] all = GetComponentsInChildren(type, false);
            return all.Length > 0 ? all[0] : null;
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public T GetComponentInChildren<T>(bool includeInactive) {
            Component[] all = GetComponentsInChildren(typeof(T), includeInactive);
            return all.Length > 0 ? (T)(object)all[0] : default(T);
        }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) {
            List<Component> found = new List<Component>();
            Collect(transform, type, includeInactive, found);
            return found.ToArray();
        }
        static void Collect(Transform t, Type type, bool includeInactive, List<Component> found) {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            foreach (Component c in t.gameObject.m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) found.Add(c);
            foreach (Transform child in t.m_Children.ToArray()) Collect(child, type, includeInactive, found);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) {
            return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
        }
        public T GetComponentInParent<T>() {
            for (Transform t = transform; t != null; t = t.m_Parent) {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object parameter) { m_GameObject.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, parameter, options); }

        // The Unity 4 shortcuts.
        public Rigidbody rigidbody { get { return m_GameObject.rigidbody; } }
        public Collider collider { get { return m_GameObject.collider; } }
        public Renderer renderer { get { return m_GameObject.renderer; } }
        public AudioSource audio { get { return m_GameObject.audio; } }
        public Camera camera { get { return m_GameObject.camera; } }
        public Light light { get { return m_GameObject.light; } }
        public Animation animation { get { return m_GameObject.animation; } }
        public ParticleSystem particleSystem { get { return m_GameObject.particleSystem; } }
        public GUITexture guiTexture { get { return m_GameObject.guiTexture; } }
        public GUIText guiText { get { return m_GameObject.guiText; } }
        public HingeJoint hingeJoint { get { return m_GameObject.hingeJoint; } }
    }

    public class Behaviour : Component {
        internal bool m_Enabled = true;
        public bool enabled {
            get { return m_Enabled; }
            set {
                if (value == m_Enabled) return;
                m_Enabled = value;
                if (m_GameObject != null && m_GameObject.activeInHierarchy && this is MonoBehaviour) {
                    MonoBehaviour mb = (MonoBehaviour)this;
                    if (value) {
                        if (!mb.m_Awoken) Engine.Awaken(mb);
                        else Engine.Call(mb, "OnEnable");
                    }
                    else if (mb.m_Awoken) Engine.Call(mb, "OnDisable");
                }
            }
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction {
        internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_WaitUntil;
        internal bool m_Done;
        internal string m_Name;
        internal MonoBehaviour m_Owner;
        internal int m_ResumeFrame;
    }
    public sealed class WaitForSeconds : YieldInstruction {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour {
        internal bool m_Awoken;
        internal bool m_Started;
        internal List<Coroutine> m_Coroutines = new List<Coroutine>();
        internal List<Engine.Invocation> m_Invokes = new List<Engine.Invocation>();


        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value) {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, args), methodName);
        }
        public void StopCoroutine(string methodName) {
            foreach (Coroutine c in m_Coroutines) if (c.m_Name == methodName) c.m_Done = true;
        }
        public void StopCoroutine(IEnumerator routine) {
            foreach (Coroutine c in m_Coroutines) if (c.m_Stack.Contains(routine)) c.m_Done = true;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_Done = true; }

        public void Invoke(string methodName, float time) { m_Invokes.Add(new Engine.Invocation(methodName, Time.time + time, -1f)); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) {
            m_Invokes.Add(new Engine.Invocation(methodName, Time.time + time, repeatRate));
        }
        public void CancelInvoke() { m_Invokes.Clear(); }
        public void CancelInvoke(string methodName) { m_Invokes.RemoveAll(i => i.m_Method == methodName); }
        public bool IsInvoking(string methodName) { return m_Invokes.Exists(i => i.m_Method == methodName); }
        public bool IsInvoking() { return m_Invokes.Count > 0; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute {
        internal Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }
    public sealed class ExecuteInEditMode : Attribute { }
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public sealed class HideInInspector : Attribute { }
    public sealed class SerializeField : Attribute { }
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    /// <summary>
    /// Range, Tooltip, Header and the other attributes here that take arguments drop what they are
    /// given. Unity's versions keep it: Range exposes min and max, Tooltip its tooltip text and
    /// Header its header text. Code that reads these attributes by reflection finds none of those
    /// values in this stub.
    /// </summary>
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public sealed class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
}
