// Stand-in for the Unity player loop, which is not part of Unity's scripting API: lifecycle
// messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy),
// SendMessage, coroutines, invokes, end-of-frame destroys, scene loading and a small physics step
// (rigidbodies integrate, box triggers report OnTriggerEnter). Frames run on simulated time, never on
// the wall clock. The host and the tests drive it with RegisterScene, Step, Run and Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        // A time this close counts as reached: sums of frame steps drift in float.
        const float Epsilon = 1e-4f;
        // Every error logged (a missing receiver, an exception in a script), for the tests to check.
        public static readonly List<string> errors = new List<string>();
        public static bool quit;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static HashSet<(BoxCollider, BoxCollider)> overlaps = new HashSet<(BoxCollider, BoxCollider)>();
        static int suspended, frame;
        static float fixedTime;

        class Routine { public MonoBehaviour owner; public IEnumerator body; public object wait; public float until; public int frame; }
        class Invocation { public MonoBehaviour owner; public string method; public float time, rate; public int frame; }

        public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }
        public static void RegisterScene(int index, Action build) { scenes[index] = build; }

        // Forgets every object and all state, and keeps PlayerPrefs in the given file.
        public static void Reset(string prefsFile)
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear(); behaviours.Clear(); pending.Clear(); kept.Clear(); destroys.Clear();
            loads.Clear(); routines.Clear(); invokes.Clear(); overlaps.Clear(); errors.Clear();
            suspended = frame = 0;
            fixedTime = 0;
            quit = false;
            Time.Reset();
            Random.Reset();
            Input.Reset();
            Screen.width = 800;
            Screen.height = 480;
            PlayerPrefs.Use(prefsFile);
            com.joymeng.PaymentSdkV2.PaymentJoy.Reset();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0 && !quit; i--) Step();
        }

        public static void Step()
        {
            frame++;
            Time.Advance(FrameTime);
            foreach (AsyncOperation load in loads.ToArray())
            {
                // Progress rises 0.25 per Step, so a load finishes and its scene is built on the
                // fourth Step after the request, whatever the scene holds; in Unity, progress
                // follows the real loading work.
                load.progress = Math.Min(1f, load.progress + 0.25f);
                if (load.progress < 1f) continue;
                loads.Remove(load);
                LoadScene(load.level);
                load.isDone = true;
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started || !Running(b)) continue;
                b.started = true;
                IEnumerator routine = Call(b, "Start") as IEnumerator;
                if (routine != null) StartCoroutine(b, routine);
            }
            for (fixedTime += Time.deltaTime; fixedTime >= FrameTime - 1e-5f; fixedTime -= FrameTime)
            {
                float delta = Time.deltaTime;
                Time.deltaTime = FrameTime;
                Broadcast("FixedUpdate");
                Physics(FrameTime);
                Time.deltaTime = delta;
            }
            Broadcast("Update");
            RunInvokes();
            RunCoroutines();
            Broadcast("LateUpdate");
            Input.EndFrame();
            List<KeyValuePair<Object, float>> due = destroys.FindAll(d => d.Value <= Time.time + Epsilon);
            destroys.RemoveAll(d => d.Value <= Time.time + Epsilon);
            foreach (KeyValuePair<Object, float> d in due) DestroyNow(d.Key);
            PlayerPrefs.Save();
        }

        static bool Running(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && Running(b) && Method(b.GetType(), message) != null) Call(b, message);
        }

        // Message methods are found whatever their access, with no parameter or one.
        public static MethodInfo Method(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo found;
            if (byName.TryGetValue(name, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
            return byName[name] = found;
        }

        internal static object Call(MonoBehaviour b, string name, object value = null)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
            catch (ArgumentException e)
            {
                Debug.LogError("Failed to call " + b.GetType().Name + "." + name + ": " + e.Message);
            }
            return null;
        }

        // A method that returns IEnumerator starts as a coroutine.
        internal static bool Send(MonoBehaviour b, string name, object value)
        {
            if (Method(b.GetType(), name) == null) return false;
            IEnumerator routine = Call(b, name, value) as IEnumerator;
            if (routine != null) StartCoroutine(b, routine);
            return true;
        }

        internal static void Added(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || c.gameObject.isAsset) return;
            if (suspended > 0) pending.Add(b);
            else if (c.gameObject.activeInHierarchy) Awake(b);
        }

        static void Awake(MonoBehaviour b)
        {
            b.awoken = true;
            behaviours.Add(b);
            Call(b, "Awake");
            if (Running(b)) Call(b, "OnEnable");
        }

        static void FlushPending()
        {
            if (suspended > 0) return;
            while (pending.Count > 0)
            {
                MonoBehaviour b = pending[0];
                pending.RemoveAt(0);
                if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) Awake(b);
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            MonoBehaviour b = behaviour as MonoBehaviour;
            if (b != null && b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, b.enabled ? "OnEnable" : "OnDisable");
        }

        static List<GameObject> Subtree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children) Subtree(child.gameObject, into);
            return into;
        }

        internal static void SetActive(GameObject go, bool state, bool recursive)
        {
            ChangeHierarchy(go, () =>
            {
                if (!recursive) go.activeSelf = state;
                else foreach (GameObject o in Subtree(go, new List<GameObject>())) o.activeSelf = state;
            });
        }

        // Runs a change of activity or parent, then Awake/OnEnable or OnDisable where it changed.
        internal static void ChangeHierarchy(GameObject go, Action change)
        {
            List<GameObject> tree = Subtree(go, new List<GameObject>());
            bool[] before = tree.ConvertAll(o => o.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                bool after = tree[i].activeInHierarchy;
                if (after == before[i]) continue;
                foreach (Component c in tree[i].components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b == null || b.destroyed) continue;
                    if (after && !b.awoken)
                    {
                        if (suspended > 0) pending.Add(b); else Awake(b);
                    }
                    else if (after && b.enabled) Call(b, "OnEnable");
                    else if (!after && b.awoken)
                    {
                        if (b.enabled) Call(b, "OnDisable");
                        routines.RemoveAll(r => ReferenceEquals(r.owner, b));
                    }
                }
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj) destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            GameObject go = obj as GameObject;
            List<GameObject> tree = go != null ? Subtree(go, new List<GameObject>()) : new List<GameObject>();
            List<Component> gone = go != null ? new List<Component>() : new List<Component> { (Component)obj };
            foreach (GameObject o in tree) gone.AddRange(o.components);
            foreach (Component c in gone)
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.awoken && Running(b)) Call(b, "OnDisable");
            }
            foreach (Component c in gone)
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.awoken) Call(b, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            foreach (GameObject o in tree)
            {
                o.destroyed = true;
                objects.Remove(o);
                kept.Remove(o);
            }
            behaviours.RemoveAll(b => b.destroyed);
            if (!ReferenceEquals(go, null) && go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            kept.Add(go);
        }

        internal static Object Instantiate(Object original, Vector3? position, Quaternion rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            suspended++;
            try
            {
                GameObject copy = Clone(source, null, map, pairs);
                copy.name = source.name + "(Clone)";
                if (position.HasValue)
                {
                    copy.transform.localPosition = position.Value;
                    copy.transform.localRotation = rotation;
                }
                foreach (KeyValuePair<Component, Component> pair in pairs) Serialization.CopyFields(pair.Key, pair.Value, map);
            }
            finally
            {
                suspended--;
            }
            FlushPending();
            return map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.activeSelf = source.activeSelf;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component made = copy.AddComponent(c.GetType());
                map[c] = made;
                pairs.Add(new KeyValuePair<Component, Component>(c, made));
            }
            foreach (Transform child in source.transform.children) Clone(child.gameObject, copy.transform, map, pairs);
            return copy;
        }

        // Every root object not kept by DontDestroyOnLoad goes; the registered scene is built.
        internal static void LoadScene(int index)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !kept.Contains(go)) DestroyNow(go);
            suspended++;
            try
            {
                scenes[index]();
            }
            finally
            {
                suspended--;
            }
            FlushPending();
        }

        internal static AsyncOperation LoadAsync(int index)
        {
            AsyncOperation load = new AsyncOperation { level = index };
            loads.Add(load);
            return load;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            if (Advance(r)) routines.Add(r);
        }

        static bool Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                return false;
            }
            r.wait = r.body.Current;
            r.frame = frame;
            WaitForSeconds w = r.wait as WaitForSeconds;
            if (w != null) r.until = Time.time + w.seconds;
            return true;
        }

        static void RunCoroutines()
        {
            foreach (Routine r in routines.ToArray())
            {
                if (!routines.Contains(r)) continue;
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
                AsyncOperation load = r.wait as AsyncOperation;
                // Any yielded value other than WaitForSeconds or an AsyncOperation, null included,
                // resumes on the next frame after Update. Unity resumes WaitForEndOfFrame later in
                // the same frame, WaitForFixedUpdate after FixedUpdate, and a yielded Coroutine
                // only once that coroutine ends.
                bool ready = r.wait is WaitForSeconds ? Time.time + Epsilon >= r.until : load != null ? load.isDone : frame > r.frame;
                if (ready && !Advance(r)) routines.Remove(r);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + delay, rate = rate, frame = frame });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        }

        // Invokes run on scaled time from the next frame on, and wait while their object is inactive.
        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i)) continue;
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (!i.owner.gameObject.activeInHierarchy || Time.time + Epsilon < i.time || i.frame == frame) continue;
                if (i.rate > 0) i.time += i.rate; else invokes.Remove(i);
                Call(i.owner, i.method);
            }
        }

        static void Physics(float dt)
        {
            List<BoxCollider> boxes = new List<BoxCollider>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    Rigidbody body = c as Rigidbody;
                    if (body != null)
                    {
                        // Bodies integrate with plain Euler steps and have no mass, drag or
                        // collision response, so they pass through colliders; Unity's rigidbodies
                        // collide and, by default, damp their spin with an angular drag of 0.05.
                        if (body.useGravity) body.velocity += new Vector3(0, -9.81f * dt, 0);
                        go.transform.position += body.velocity * dt;
                        Vector3 w = body.angularVelocity;
                        if (w != Vector3.zero) go.transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * go.transform.rotation;
                    }
                    BoxCollider box = c as BoxCollider;
                    if (box != null && box.enabled) boxes.Add(box);
                }
            }
            Vector3[] centre = boxes.ConvertAll(b => b.transform.position).ToArray();
            Vector3[] half = boxes.ConvertAll(b => Vector3.Scale(b.size, b.transform.lossyScale) * 0.5f).ToArray();
            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            List<(BoxCollider, BoxCollider)> entered = new List<(BoxCollider, BoxCollider)>();
            // Boxes are tested as axis-aligned boxes around each transform's position, so rotation
            // is ignored. A pair reports OnTriggerEnter whether or not either box is a trigger or
            // has a Rigidbody, and OnTriggerStay and OnTriggerExit are never sent. In Unity, boxes
            // turn with their objects, a trigger message needs a trigger collider and a Rigidbody
            // on one side, and stay and exit messages follow.
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    Vector3 d = centre[i] - centre[j];
                    if (Math.Abs(d.x) > Math.Abs(half[i].x) + Math.Abs(half[j].x)
                        || Math.Abs(d.y) > Math.Abs(half[i].y) + Math.Abs(half[j].y)
                        || Math.Abs(d.z) > Math.Abs(half[i].z) + Math.Abs(half[j].z)) continue;
                    (BoxCollider, BoxCollider) pair = (boxes[i], boxes[j]);
                    now.Add(pair);
                    if (!overlaps.Contains(pair)) entered.Add(pair);
                }
            }
            overlaps = now;
            foreach ((BoxCollider a, BoxCollider b) in entered)
            {
                Trigger(a, b);
                Trigger(b, a);
            }
        }

        static void Trigger(Collider self, Collider other)
        {
            if (!self.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy) return;
            foreach (Component c in self.gameObject.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.awoken) Send(b, "OnTriggerEnter", other);
            }
        }
    }
}
