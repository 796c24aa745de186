// Stand-in for the Unity player loop. `StandIn` is the host's handle on the engine (the one
// member that is not Unity's); `Engine` is the loop itself: frames, fixed steps, lifecycle
// messages, coroutines, Invoke, Destroy, Instantiate and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {

    public static class StandIn {
        public static Action<string> SceneBuilder;
        public static string DataPath = "save";
        public static Vector3 MousePosition { get { return Input.s_MousePosition; } set { Input.s_MousePosition = value; } }
        public static bool MouseButton { get { return Input.s_MouseButton; } set { Input.s_MouseButton = value; } }

        public static void Frame() { Engine.Frame(); }
        public static void Frame(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }
        public static void Press(KeyCode key) { Input.s_Held.Add(key); }
        public static void Release(KeyCode key) { Input.s_Held.Remove(key); }
        public static void Reset() { Engine.Reset(); }
    }

    internal static class Engine {
        internal sealed class Invocation {
            internal string m_Method; internal float m_Due; internal float m_Repeat;
            internal Invocation(string method, float due, float repeat) { m_Method = method; m_Due = due; m_Repeat = repeat; }
        }

        internal static List<GameObject> Objects = new List<GameObject>();
        static List<KeyValuePair<Object, float>> s_Delayed = new List<KeyValuePair<Object, float>>();
        static List<Object> s_Pending = new List<Object>();
        internal static List<AsyncOperation> s_Loads = new List<AsyncOperation>();
        static string s_PendingLevel;
        internal static bool s_InFrame;
        static float s_FixedAccum;
        static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        internal static void Reset() {
            foreach (GameObject go in Objects.ToArray()) { go.m_Destroyed = true; foreach (Component c in go.m_Components) c.m_Destroyed = true; }
            Objects.Clear(); Resources.s_Loaded.Clear();
            s_Delayed.Clear(); s_Pending.Clear(); s_Loads.Clear(); s_PendingLevel = null; s_FixedAccum = 0f;
            Time.Reset(); Input.Reset(); PlayerPrefs.Reset(); Physics.Reset(); Application.Reset();
            Screen.width = 1280; Screen.height = 720;
            AudioListener.pause = false; AudioListener.volume = 1f;
            StandIn.SceneBuilder = null;
            UnityEngine.Cloud.Analytics.UnityAnalytics.Events.Clear();
            Steamworks.SteamUserStats.Achievements.Clear();
        }

        internal static void Frame() {
            s_InFrame = true;
            Input.BeginFrame();
            // Each frame counts as 1/30 s scaled by timeScale, not the real elapsed time as in
            // Unity. With the default fixed step of 0.02, the accumulator gives 1, 2, 2 fixed
            // steps over three frames (0.0333, then 0.0467, then 0.04), which is five steps per
            // 0.1 s.
            float dt = Time.s_TimeScale / 30f;
            Time.s_DeltaTime = dt;
            Time.s_Time += dt;
            Time.s_RealTime += 1f / 30f;
            if (Time.s_TimeScale > 0f) {
                s_FixedAccum += dt;
                while (Time.s_FixedDeltaTime > 0f && s_FixedAccum >= Time.s_FixedDeltaTime - 1e-6f) {
                    s_FixedAccum -= Time.s_FixedDeltaTime;
                    Time.s_InFixed = true;
                    Time.s_FixedTime += Time.s_FixedDeltaTime;
                    CallStarts();
                    Broadcast("FixedUpdate");
                    Physics.Step(Time.s_FixedDeltaTime);
                    Time.s_InFixed = false;
                }
            }
            CallStarts();
            Broadcast("Update");
            RunInvokes();
            RunCoroutines();
            Broadcast("LateUpdate");
            for (int i = s_Delayed.Count - 1; i >= 0; i--)
                if (s_Delayed[i].Value <= Time.s_Time) { Destroy(s_Delayed[i].Key, 0f); s_Delayed.RemoveAt(i); }
            FlushDestroys();
            foreach (AsyncOperation op in s_Loads.ToArray()) {
                // Load progress here climbs 0.3 a frame up to 0.9 (0.3, 0.6, 0.9). The load
                // finishes on the next pass after that once allowSceneActivation is true, and the
                // level is then loaded after the frame's destroys.
                if (op.m_Progress < 0.9f) op.m_Progress = Mathf.Min(0.9f, op.m_Progress + 0.3f);
                else if (op.allowSceneActivation) { s_Loads.Remove(op); op.m_Progress = 1f; s_PendingLevel = op.m_Level; op.m_Done = true; }
            }
            s_InFrame = false;
            if (s_PendingLevel != null) { string l = s_PendingLevel; s_PendingLevel = null; DoLoad(l); }
            Input.EndFrame();
            Time.s_FrameCount++;
        }

        internal static void LoadLevel(string name) {
            if (s_InFrame) s_PendingLevel = name; else DoLoad(name);
        }
        /// <summary>
        /// Instead of reading a scene, every root object not marked to survive is destroyed, and
        /// the host's SceneBuilder is asked to build the named level.
        /// </summary>
        static void DoLoad(string name) {
            foreach (GameObject go in Objects.ToArray())
                if (go.transform.parent == null && !go.m_DontDestroy && !go.m_Destroyed) DestroyNow(go);
            Application.s_LoadedLevelName = name;
            if (StandIn.SceneBuilder != null) StandIn.SceneBuilder(name);
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name) {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (s_Methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethod) { m = mi; break; }
            s_Methods[key] = m;
            return m;
        }
        internal static bool Call(MonoBehaviour mb, string name) { return Call(mb, name, null); }
        internal static bool Call(MonoBehaviour mb, string name, object arg) {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            try {
                object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { arg });
                if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, null);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }
        internal static bool Send(GameObject go, string name, object arg) {
            bool any = false;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour && !c.m_Destroyed) any |= Call((MonoBehaviour)c, name, arg);
            return any;
        }
        static void Broadcast(string name) {
            foreach (GameObject go in Objects.ToArray()) {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray()) {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_Enabled && mb.m_Started && !mb.m_Destroyed && go.activeInHierarchy) Call(mb, name);
                }
            }
        }
        static void CallStarts() {
            foreach (GameObject go in Objects.ToArray()) {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray()) {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_Enabled && mb.m_Awoken && !mb.m_Started && !mb.m_Destroyed) {
                        mb.m_Started = true;
                        Call(mb, "Start");
                    }
                }
            }
        }

        // ---- activation ----
        internal static List<GameObject> ActiveTree(GameObject root) {
            List<GameObject> list = new List<GameObject>();
            foreach (Transform t in Tree(root.transform)) if (t.gameObject.activeInHierarchy) list.Add(t.gameObject);
            return list;
        }
        static List<Transform> Tree(Transform root) {
            List<Transform> list = new List<Transform>();
            list.Add(root);
            for (int i = 0; i < list.Count; i++) list.AddRange(list[i].m_Children);
            return list;
        }
        internal static void Awaken(Component c) {
            c.OnEngineAwake();
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            if (!mb.m_Awoken) { mb.m_Awoken = true; Call(mb, "Awake"); }
            if (mb.m_Enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }
        internal static void Activated(List<GameObject> before, GameObject root) {
            foreach (Transform t in Tree(root.transform)) {
                GameObject go = t.gameObject;
                if (!go.activeInHierarchy || before.Contains(go)) continue;
                foreach (Component c in go.m_Components.ToArray()) Awaken(c);
            }
        }
        internal static void Deactivated(List<GameObject> before) {
            foreach (GameObject go in before) {
                if (go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray()) Disable(c);
            }
        }
        static void Disable(Component c) {
            if (c is ParticleSystem) ((ParticleSystem)c).Stop();
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            foreach (Coroutine co in mb.m_Coroutines) co.m_Done = true;
            mb.m_Coroutines.Clear();
            if (mb.m_Awoken && mb.m_Enabled) Call(mb, "OnDisable");
        }
        internal static void Reparented(List<GameObject> before, GameObject root) {
            Deactivated(before);
            Activated(before, root);
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, float t) {
            if ((object)obj == null || obj.m_Destroyed) return;
            if (t > 0f) { s_Delayed.Add(new KeyValuePair<Object, float>(obj, Time.s_Time + t)); return; }
            // Outside a frame the object is destroyed at once here, while Unity always puts off
            // Destroy until the end of the frame.
            if (!s_InFrame) { DestroyNow(obj); return; }
            if (!obj.m_PendingDestroy) { obj.m_PendingDestroy = true; s_Pending.Add(obj); }
        }
        static void FlushDestroys() {
            while (s_Pending.Count > 0) {
                Object o = s_Pending[0];
                s_Pending.RemoveAt(0);
                DestroyNow(o);
            }
        }
        internal static void DestroyNow(Object obj) {
            if ((object)obj == null || obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go == null) {
                Component c = (Component)obj;
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c.gameObject.activeInHierarchy) Disable(c);
                if (c is MonoBehaviour && ((MonoBehaviour)c).m_Awoken) Call((MonoBehaviour)c, "OnDestroy");
                c.m_Destroyed = true;
                c.gameObject.m_Components.Remove(c);
                return;
            }
            List<Transform> tree = Tree(go.transform);
            foreach (Transform t in tree)
                if (t.gameObject.activeInHierarchy)
                    foreach (Component c in t.gameObject.m_Components.ToArray()) Disable(c);
            foreach (Transform t in tree) {
                foreach (Component c in t.gameObject.m_Components.ToArray())
                    if (c is MonoBehaviour && ((MonoBehaviour)c).m_Awoken) Call((MonoBehaviour)c, "OnDestroy");
            }
            if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
            foreach (Transform t in tree) {
                t.gameObject.m_Destroyed = true;
                foreach (Component c in t.gameObject.m_Components) c.m_Destroyed = true;
                Objects.Remove(t.gameObject);
            }
        }

        // ---- coroutines and invokes ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name) {
            Coroutine co = new Coroutine();
            co.m_Owner = owner; co.m_Name = name;
            if (routine == null) return co;
            if (!owner.gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                co.m_Done = true;
                return co;
            }
            co.m_Stack.Push(routine);
            owner.m_Coroutines.Add(co);
            Advance(co);
            return co;
        }
        static void Advance(Coroutine co) {
            co.m_Wait = null;
            co.m_WaitUntil = -1f;
            co.m_ResumeFrame = Time.s_FrameCount + 1;
            while (!co.m_Done) {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.m_Done = true; break; }
                if (co.m_Done) break;
                if (!more) {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { co.m_Done = true; break; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { co.m_Stack.Push((IEnumerator)y); continue; }
                if (y is WaitForSeconds) co.m_WaitUntil = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
                else co.m_Wait = y;
                break;
            }
        }
        static bool Ready(Coroutine co) {
            if (Time.s_FrameCount < co.m_ResumeFrame) return false;
            if (co.m_WaitUntil >= 0f) return Time.s_Time >= co.m_WaitUntil - 1e-5f;
            if (co.m_Wait is AsyncOperation) return ((AsyncOperation)co.m_Wait).isDone;
            if (co.m_Wait is Coroutine) return ((Coroutine)co.m_Wait).m_Done;
            // Any other yielded value resumes on the next frame, so a yield meant to wait for the
            // end of this frame or for the next fixed step does not do so here.
            return true;
        }
        static void RunCoroutines() {
            foreach (GameObject go in Objects.ToArray()) {
                foreach (Component c in go.m_Components.ToArray()) {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null) continue;
                    foreach (Coroutine co in mb.m_Coroutines.ToArray()) {
                        if (!co.m_Done && !mb.m_Destroyed && go.activeInHierarchy && Ready(co)) Advance(co);
                    }
                    mb.m_Coroutines.RemoveAll(co => co.m_Done);
                }
            }
        }
        static void RunInvokes() {
            foreach (GameObject go in Objects.ToArray()) {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray()) {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Invokes.Count == 0) continue;
                    foreach (Invocation inv in mb.m_Invokes.ToArray()) {
                        if (inv.m_Due > Time.s_Time + 1e-5f || mb.m_Destroyed || !mb.m_Invokes.Contains(inv)) continue;
                        if (inv.m_Repeat > 0f) inv.m_Due += inv.m_Repeat; else mb.m_Invokes.Remove(inv);
                        Call(mb, inv.m_Method);
                    }
                }
            }
        }

        // ---- instantiate ----
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
            GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
            if (src == null) return CloneAsset(original);
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Transform> tree = Tree(src.transform);
            foreach (Transform t in tree) {
                GameObject g = t.gameObject;
                GameObject copy = (GameObject)RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
                map[g] = copy;
                foreach (Component c in g.m_Components)
                    map[c] = RuntimeHelpers.GetUninitializedObject(c.GetType());
            }
            // Unlike Unity, which copies only serialized fields, every instance field is copied,
            // private and non-serialized ones too. References to objects inside the copied tree
            // point to their copies. Arrays and generic lists are copied element by element,
            // generic dictionaries are copied shallowly, and any other value is shared.
            foreach (KeyValuePair<object, object> pair in map) CopyFields(pair.Key, pair.Value, map);
            GameObject root = (GameObject)map[src];
            root.transform.m_Parent = null;
            root.name = src.name + "(Clone)";
            foreach (Transform t in tree) {
                GameObject copy = (GameObject)map[t.gameObject];
                copy.m_IsAsset = false; copy.m_DontDestroy = false; copy.m_PendingDestroy = false;
                foreach (Component c in copy.m_Components) {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null) continue;
                    mb.m_Awoken = false; mb.m_Started = false;
                    mb.m_Coroutines = new List<Coroutine>(); mb.m_Invokes = new List<Invocation>();
                }
                Objects.Add(copy);
            }
            if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
            else if (src.transform.m_Parent != null) { root.transform.position = src.transform.position; root.transform.rotation = src.transform.rotation; }
            foreach (Transform t in tree) {
                GameObject copy = (GameObject)map[t.gameObject];
                if (copy.activeInHierarchy) foreach (Component c in copy.m_Components.ToArray()) Awaken(c);
            }
            return (Object)map[original];
        }
        static Object CloneAsset(Object original) {
            Object copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
            CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            copy.name = original.name + "(Clone)";
            return copy;
        }
        static void CopyFields(object from, object to, Dictionary<object, object> map) {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }
        static object CopyValue(object v, Dictionary<object, object> map) {
            if (v == null) return null;
            object mapped;
            if (map.TryGetValue(v, out mapped)) return mapped;
            if (v is Array) {
                Array a = (Array)((Array)v).Clone();
                if (a.Rank == 1) for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map), i);
                return a;
            }
            if (v is IList && v.GetType().IsGenericType) {
                IList l = (IList)Activator.CreateInstance(v.GetType());
                foreach (object o in (IList)v) l.Add(CopyValue(o, map));
                return l;
            }
            if (v is IDictionary && v.GetType().IsGenericType) return Activator.CreateInstance(v.GetType(), v);
            return v;
        }

        // As Unity's serializer does for a new component: serialized strings, arrays, lists and
        // serializable classes left null are made empty.
        internal static void Deserialize(object o) {
            for (Type t = o.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (f.GetValue(o) != null || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(o, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                    else if (ft.IsClass && !ft.IsAbstract && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(o, Activator.CreateInstance(ft));
                }
        }

        internal static Type FindType(string name) {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
                Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
                if (t != null) return t;
            }
            return null;
        }
    }
}
