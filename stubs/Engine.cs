// Stand-in for the Unity engine's player loop, driven by the start and the tests: loads a scene
// built in code, runs frames (Start, FixedUpdate, physics, Update, Invoke, coroutines, LateUpdate,
// Destroy), feeds input for one frame and clears the scene. An exception thrown by a script's
// callback is logged to standard error and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<BoxCollider> colliders = new List<BoxCollider>();
        static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
        static readonly HashSet<Object> toDestroy = new HashSet<Object>();
        static readonly HashSet<KeyValuePair<Rigidbody, BoxCollider>> contacts = new HashSet<KeyValuePair<Rigidbody, BoxCollider>>();
        static bool loading;
        static int frame;

        public static bool QuitRequested { get; internal set; }

        // Objects made between BeginLoad and EndLoad wake up together at EndLoad, as a loaded scene does.
        public static void BeginLoad() { loading = true; }

        public static void EndLoad()
        {
            loading = false;
            foreach (var go in roots.ToList()) if (go.activeSelf && !go.destroyed) Activate(go);
        }

        public static void Clear()
        {
            foreach (var go in roots.ToList()) MarkDestroyed(go);
            roots.Clear();
            colliders.Clear();
            bodies.Clear();
            coroutines.Clear();
            timers.Clear();
            toDestroy.Clear();
            contacts.Clear();
            FastPoolManager.Clear();
            Time.timeScale = 1f;
            Time.time = 0f;
            QuitRequested = false;
        }

        public static void Touch(float dx, float dy)
        {
            Input.touches.Add(new Touch { deltaPosition = new Vector2(dx, dy) });
        }

        public static void Tap(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.keysDown.Add(KeyCode.Mouse0);
        }

        public static void Key(KeyCode key) { Input.keysDown.Add(key); }

        public static IEnumerable<GameObject> ActiveObjects()
        {
            var stack = new Stack<GameObject>(roots.Where(g => g.active && !g.destroyed).Reverse());
            while (stack.Count > 0)
            {
                var go = stack.Pop();
                yield return go;
                for (int i = go.transform.children.Count - 1; i >= 0; i--)
                    if (go.transform.children[i].gameObject.active) stack.Push(go.transform.children[i].gameObject);
            }
        }

        static bool Live(MonoBehaviour m) { return !m.destroyed && m.enabled && m.gameObject.activeInHierarchy; }

        // One frame of the given length in seconds; input fed before it lasts for this frame only.
        public static void Frame(float step)
        {
            frame++;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            var behaviours = ActiveObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(m => m.enabled).ToList();
            foreach (var m in behaviours.Where(m => !m.started && Live(m)))
            {
                m.started = true;
                var routine = Call(m, "Start") as IEnumerator;
                if (routine != null) StartCoroutine(m, routine);
            }
            // FixedUpdate runs exactly once per frame here, with the frame's own scaled deltaTime,
            // unlike Unity, which runs it zero or more times per frame at a fixed time step.
            foreach (var m in behaviours) if (Live(m)) Call(m, "FixedUpdate");
            StepBodies();
            foreach (var m in behaviours) if (Live(m)) Call(m, "Update");
            foreach (var t in timers.Where(t => t.Key <= Time.time).ToList())
            {
                timers.Remove(t);
                t.Value();
            }
            foreach (var c in coroutines.ToList())
                if (!c.done && c.frame != frame && Time.time >= c.resumeAt && !(c.routine.Current is Coroutine && !((Coroutine)c.routine.Current).done))
                    Step(c);
            coroutines.RemoveAll(c => c.done);
            foreach (var m in behaviours) if (Live(m)) Call(m, "LateUpdate");
            foreach (var o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            Input.touches.Clear();
            Input.keysDown.Clear();
        }

        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo mi;
            if (!methods.TryGetValue(key, out mi))
            {
                for (var t = type; mi == null && t != null; t = t.BaseType)
                    mi = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = mi;
            }
            return mi;
        }

        internal static object Call(Component c, string name, params object[] args)
        {
            if (args.Length == 0 && Find(c.GetType(), name) == null) return null;
            try
            {
                return args.Length == 0
                    ? Find(c.GetType(), name).Invoke(c, null)
                    : c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args.Select(a => a.GetType()).ToArray(), null)?.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
                return null;
            }
        }

        // Awake on first activation, then OnEnable, down the active part of the hierarchy.
        static void Activate(GameObject go)
        {
            foreach (var m in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!m.awoken)
                {
                    m.awoken = true;
                    Call(m, "Awake");
                }
                if (m.enabled && go.activeInHierarchy) Call(m, "OnEnable");
            }
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.active && go.activeInHierarchy) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var m in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (m.awoken && m.enabled) Call(m, "OnDisable");
                StopCoroutines(m);
            }
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.active) Deactivate(child.gameObject);
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (loading || go.destroyed || wasActive == go.activeInHierarchy) return;
            if (wasActive) Deactivate(go);
            else Activate(go);
        }

        internal static void Register(Component c)
        {
            if (c is BoxCollider) colliders.Add((BoxCollider)c);
            if (c is Rigidbody) bodies.Add((Rigidbody)c);
        }

        internal static void ComponentAdded(Component c)
        {
            var m = c as MonoBehaviour;
            if (m == null || loading || !c.gameObject.activeInHierarchy) return;
            m.awoken = true;
            Call(m, "Awake");
            if (m.enabled) Call(m, "OnEnable");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = owner };
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static void StopCoroutines(MonoBehaviour m)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)m)) c.done = true;
        }

        static void Step(Coroutine c)
        {
            c.frame = frame;
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                c.done = true;
                return;
            }
            var wait = c.routine.Current as WaitForSeconds;
            c.resumeAt = wait == null ? 0f : Time.time + wait.seconds;
        }

        internal static void Invoke(MonoBehaviour owner, string name, float delay)
        {
            // If the named method does not exist, the timer fires and nothing happens, silently,
            // whereas Unity logs an error when an Invoke target cannot be called.
            timers.Add(new KeyValuePair<float, Action>(Time.time + delay, () => { if (!owner.destroyed) Call(owner, name); }));
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (Object.IsNull(obj)) return;
            if (delay > 0) timers.Add(new KeyValuePair<float, Action>(Time.time + delay, () => Destroy(obj, 0)));
            else toDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            var c = obj as Component;
            if (go != null)
            {
                if (go.activeInHierarchy) Deactivate(go);
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                roots.Remove(go);
                MarkDestroyed(go);
            }
            else if (c != null)
            {
                var m = c as MonoBehaviour;
                if (m != null && Live(m)) Call(m, "OnDisable");
                if (m != null) StopCoroutines(m);
                c.gameObject.components.Remove(c);
                Forget(c);
            }
            else obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) Forget(c);
            foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            colliders.Remove(c as BoxCollider);
            bodies.Remove(c as Rigidbody);
            if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
        }

        // Copies a hierarchy: new components of the same types, serialized fields copied, references
        // inside the copy pointed at the copy. The copy is a root object, active as the original.
        internal static Object Instantiate(Object original, Action<Transform> place)
        {
            var map = new Dictionary<Object, Object>();
            var sourceGo = original is Component ? ((Component)original).gameObject : (GameObject)original;
            var copy = CloneStructure(sourceGo, null, map);
            copy.name = sourceGo.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            copy.transform.localPosition = sourceGo.transform.position;
            copy.transform.localRotation = sourceGo.transform.rotation;
            if (place != null) place(copy.transform);
            roots.Add(copy);
            if (!loading && copy.active) Activate(copy);
            return map[original];
        }

        static GameObject CloneStructure(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform, false) { tag = src.tag, active = src.active };
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components.Where(c => !(c is Transform)))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(nc);
                map[c] = nc;
            }
            if (parent != null)
            {
                go.transform.parentTransform = parent;
                parent.children.Add(go.transform);
            }
            foreach (var child in src.transform.children) CloneStructure(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            dst.enabled = src.enabled;
            bool engineType = src.GetType().Assembly == typeof(Engine).Assembly;
            for (var t = src.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || !(engineType || f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    object v = f.GetValue(src), copied;
                    if (CopyValue(v, f.FieldType, map, out copied)) f.SetValue(dst, copied);
                }
        }

        static bool CopyValue(object v, Type type, Dictionary<Object, Object> map, out object copied)
        {
            copied = v;
            if (v == null || type.IsValueType || v is string) return true;
            if (v is Object)
            {
                Object mapped;
                if (map.TryGetValue((Object)v, out mapped)) copied = mapped;
                return true;
            }
            var array = v as Array;
            if (array != null)
            {
                var na = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object e;
                    CopyValue(array.GetValue(i), type.GetElementType(), map, out e);
                    na.SetValue(e, i);
                }
                copied = na;
                return true;
            }
            var list = v as IList;
            if (list != null && type.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(type);
                foreach (var item in list)
                {
                    object e;
                    CopyValue(item, type.GetGenericArguments()[0], map, out e);
                    nl.Add(e);
                }
                copied = nl;
                return true;
            }
            // A field that refers to an object that is neither a Unity object, an array nor a
            // generic list is skipped, so the clone keeps whatever its constructor set. Unity
            // instead deep-copies the fields of [Serializable] classes into the clone.
            return false;
        }

        // Each body falls and moves by its velocity; where its path enters another object's box it
        // stops there, and both objects get OnCollisionEnter once per contact.
        static void StepBodies()
        {
            float dt = Time.deltaTime;
            if (dt <= 0) return;
            foreach (var rb in bodies.ToList())
            {
                if (rb.destroyed || !rb.gameObject.activeInHierarchy) continue;
                // Gravity of 9.81 downward is added to every live body each frame, whatever its
                // settings, unlike Unity, where useGravity or isKinematic can turn it off and drag
                // slows the body.
                rb.velocity += new Vector3(0, -9.81f, 0) * dt;
                Vector3 from = rb.transform.position, to = from + rb.velocity * dt;
                float t;
                var box = Physics.Cast(from, to, rb.gameObject, out t);
                if (box == null)
                {
                    rb.transform.position = to;
                    contacts.RemoveWhere(p => p.Key == rb);
                    continue;
                }
                // A hit puts the body at the touch point and zeroes its whole velocity, unlike
                // Unity's solver, which resolves contacts with bounce and friction and lets a body
                // slide along a surface.
                rb.transform.position = from + (to - from) * t;
                rb.velocity = Vector3.zero;
                if (!contacts.Add(new KeyValuePair<Rigidbody, BoxCollider>(rb, box))) continue;
                Collide(rb.gameObject, box.gameObject);
                Collide(box.gameObject, rb.gameObject);
            }
        }

        static void Collide(GameObject receiver, GameObject other)
        {
            if (receiver.destroyed) return;
            var collision = new Collision { gameObject = other };
            // Only enabled, live behaviours get the message here, unlike Unity, which also sends
            // collision events to disabled MonoBehaviours. Because Call passes a Collision and
            // looks up a method with that parameter, a parameterless OnCollisionEnter() is never
            // called, though Unity accepts that form.
            foreach (var m in receiver.components.OfType<MonoBehaviour>().ToList())
                if (Live(m)) Call(m, "OnCollisionEnter", collision);
        }
    }
}
