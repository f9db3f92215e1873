// Stand-in for Unity's engine (the player loop; Host is the headless host's entry, not Unity API), for the headless build.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Runs Unity's player loop one frame at a time and feeds it the host's input. A frame:
    /// Start (behaviours not started yet), FixedUpdate, the physics step, Update, Invoke timers,
    /// coroutines, tweens, LateUpdate, then the objects destroyed during the frame go.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pending = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal class Timer
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal float rate; // < 0: once
            internal bool cancelled;
        }

        /// <summary>Where Debug.Log/LogWarning/LogError write.</summary>
        public static TextWriter Log { get; set; } = Console.Error;

        /// <summary>Set by Application.Quit().</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>Backs Application.persistentDataPath.</summary>
        public static string PersistentDataPath
        {
            get { return Application.persistentDataPath; }
            set { Application.persistentPath = value; }
        }

        /// <summary>Every live GameObject, in creation order.</summary>
        public static IEnumerable<GameObject> Objects
        {
            get { return objects.Where(o => !o.destroyed).ToArray(); }
        }

        /// <summary>One frame of 1/Application.targetFrameRate seconds (1/30 if it is not set).</summary>
        public static void Frame()
        {
            // FixedUpdate runs exactly once per frame with the full frame time, whereas Unity
            // calls it at its fixed timestep, which may be several times or none in one frame.
            float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            Time.frameCount++;
            Time.now += dt;
            Time.deltaTime = dt;
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.started && Receives(b, true))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            Stage("FixedUpdate");
            Physics(dt);
            Stage("Update");
            RunTimers();
            RunCoroutines();
            DG.Tweening.DOTween.Step(dt);
            Stage("LateUpdate");
            DestroyPending();
            Input.down = Input.up = false;
            Input.keys.Clear();
        }

        /// <summary>Runs frames until that much game time has passed.</summary>
        public static void Run(float seconds)
        {
            double end = Time.now + seconds - 1e-4;
            while (Time.now < end)
                Frame();
        }

        public static void TouchDown(Vector3 screenPos)
        {
            Input.mousePosition = screenPos;
            Input.down = Input.held = true;
        }

        public static void TouchMove(Vector3 screenPos)
        {
            Input.mousePosition = screenPos;
        }

        public static void TouchUp()
        {
            Input.up = true;
            Input.held = false;
        }

        public static void PressKey(KeyCode key)
        {
            Input.keys.Add(key);
        }

        /// <summary>OnPointerClick to each component of go that handles it; false if go is inactive or destroyed.</summary>
        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
                return false;
            EventSystem.pointerOverUI = true;
            // Only the target's own components get the click, with no raycast; Unity's input
            // module sends it to the nearest object up the hierarchy that handles it.
            foreach (Component c in go.components.ToArray())
            {
                if (c is IPointerClickHandler && !c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled))
                    Call(() => ((IPointerClickHandler)c).OnPointerClick(new PointerEventData(EventSystem.current)));
            }
            EventSystem.pointerOverUI = false;
            return true;
        }

        public static void Pause()
        {
            behaviours.Where(b => b.awoken).ToList().ForEach(b => Send(b, "OnApplicationPause", true));
        }

        public static void Resume()
        {
            behaviours.Where(b => b.awoken).ToList().ForEach(b => Send(b, "OnApplicationPause", false));
        }

        /// <summary>Destroys every object now, all at once, with OnDestroy (as on quitting).</summary>
        public static void Shutdown()
        {
            // Only OnDestroy is sent here; on quitting, Unity also sends OnApplicationQuit and
            // OnDisable.
            pending.AddRange(objects.Where(o => o.transform.parent == null));
            DestroyPending();
            timers.Clear();
            coroutines.Clear();
            contacts.Clear();
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour)
                behaviours.Add((MonoBehaviour)c);
            else if (c is Collider2D)
                colliders.Add((Collider2D)c);
            else if (c is Rigidbody2D)
                bodies.Add((Rigidbody2D)c);
        }

        /// <summary>Alive, not being destroyed, its object active (and enabled, if asked).</summary>
        static bool Receives(Component c, bool enabled)
        {
            if (c.destroyed || c.dying || (enabled && c is Behaviour && !((Behaviour)c).enabled))
                return false;
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                if (!t.gameObject.active || t.gameObject.dying)
                    return false;
            }
            return true;
        }

        static void Stage(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && Receives(b, true))
                    Send(b, message);
            }
        }

        /// <summary>Awake, once, for each behaviour of an active scene object's tree.</summary>
        internal static void Wake(GameObject go)
        {
            if (go.inScene && go.activeInHierarchy)
                WakeTree(go.transform);
        }

        static void WakeTree(Transform t)
        {
            foreach (Component c in t.gameObject.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b.awoken && !b.destroyed && t.gameObject.active)
                {
                    b.awoken = true;
                    // Awake is the only activation message here. OnEnable and OnDisable are never
                    // sent, whereas Unity calls OnEnable after Awake and on each later activation.
                    Send(b, "Awake");
                }
            }
            foreach (Transform child in t.children.ToArray())
            {
                if (child.gameObject.active)
                    WakeTree(child);
            }
        }

        /// <summary>A message by name, private or inherited too; a returned IEnumerator runs as a coroutine.</summary>
        internal static bool Send(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m;
            (Type, string) key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            if (m != null)
                Call(() =>
                {
                    IEnumerator routine = m.Invoke(b, args) as IEnumerator;
                    if (routine != null)
                        StartCoroutine(b, routine);
                });
            return m != null;
        }

        /// <summary>An exception in the game's code is logged and the frame goes on, as in Unity.</summary>
        static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Log.WriteLine("Exception: " + (e is TargetInvocationException ? e.InnerException : e));
            }
        }

        /// <summary>
        /// Bodies only move by their velocity here, with no gravity, forces or collision response,
        /// unlike Unity's 2D physics.
        /// </summary>
        static void Physics(float dt)
        {
            foreach (Rigidbody2D body in bodies.ToArray())
            {
                if (Receives(body, false))
                    body.position += body.velocity * dt;
            }
            List<Collider2D> live = colliders.Where(c => Receives(c, true)).ToList();
            Shape[] shape = live.Select(c => new Shape(c)).ToArray();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    // Any overlap involving a body gives trigger messages whether or not a
                    // collider is a trigger, and OnTriggerExit2D is never sent. Unity sends
                    // OnCollision messages between two non-trigger colliders and OnTriggerExit2D
                    // when a contact ends.
                    if ((shape[i].body || shape[j].body) && !ReferenceEquals(live[i].gameObject, live[j].gameObject) && shape[i].Overlaps(shape[j]))
                        now.Add((live[i], live[j]));
                }
            }
            foreach ((Collider2D, Collider2D) pair in now)
            {
                string message = contacts.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Trigger(pair.Item1, pair.Item2, message);
                Trigger(pair.Item2, pair.Item1, message);
            }
            contacts = now;
        }

        static void Trigger(Collider2D self, Collider2D other, string message)
        {
            foreach (MonoBehaviour b in self.gameObject.GetComponents<MonoBehaviour>())
            {
                if (Receives(b, false))
                    Send(b, message, other);
            }
        }

        /// <summary>A collider this step: a circle (radius) or an axis-aligned box (half size), scaled by lossy scale.</summary>
        struct Shape
        {
            internal readonly bool body;
            readonly bool circle;
            readonly Vector3 p;
            readonly Vector2 h;

            internal Shape(Collider2D c)
            {
                Transform t = c.transform;
                Vector3 s = t.lossyScale;
                p = t.position;
                circle = c is CircleCollider2D;
                // Box extents ignore rotation, and neither shape uses the collider's offset, which
                // Unity applies.
                h = circle ? Vector2.one * ((CircleCollider2D)c).radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y))
                    : new Vector2(Math.Abs(((BoxCollider2D)c).size.x * s.x) / 2, Math.Abs(((BoxCollider2D)c).size.y * s.y) / 2);
                body = false;
                for (; t != null && !body; t = t.parent)
                    body = t.GetComponent<Rigidbody2D>() != null;
            }

            internal bool Overlaps(Shape o)
            {
                if (!circle && o.circle)
                    return o.Overlaps(this);
                float dx = Math.Abs(p.x - o.p.x), dy = Math.Abs(p.y - o.p.y);
                if (circle && o.circle)
                    return dx * dx + dy * dy < (h.x + o.h.x) * (h.x + o.h.x);
                if (circle)
                {
                    dx = Math.Max(dx - o.h.x, 0);
                    dy = Math.Max(dy - o.h.y, 0);
                    return dx * dx + dy * dy < h.x * h.x;
                }
                return dx < h.x + o.h.x && dy < h.y + o.h.y;
            }
        }

        static void RunTimers()
        {
            foreach (Timer t in timers.ToArray())
            {
                if (t.cancelled || Time.now < t.due - 1e-4)
                    continue;
                if (t.owner.destroyed || t.owner.dying || t.rate < 0)
                    t.cancelled = true;
                else
                    t.due += t.rate;
                if (!t.owner.destroyed && !t.owner.dying && !Send(t.owner, t.method))
                    Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
            }
            timers.RemoveAll(t => t.cancelled);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (Timer t in timers)
            {
                if (t.owner == owner && (method == null || t.method == method))
                    t.cancelled = true;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        /// <summary>Runs to the next yield: null, WWW or anything else resumes next frame; an IEnumerator runs nested.</summary>
        static void Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator e = c.stack.Peek();
                bool more = false, failed = true;
                Call(() =>
                {
                    more = e.MoveNext();
                    failed = false;
                });
                if (failed)
                    break;
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                if (e.Current is IEnumerator)
                {
                    c.stack.Push((IEnumerator)e.Current);
                    continue;
                }
                // Any other yielded value, WaitForSeconds included, resumes on the next frame
                // here; Unity waits out a WaitForSeconds before resuming.
                c.frame = Time.frameCount;
                return;
            }
            c.done = true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.frame >= Time.frameCount)
                    continue;
                if (c.owner.destroyed || c.owner.dying || !c.owner.gameObject.activeInHierarchy)
                    c.done = true;
                else
                    Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !obj.dying)
            {
                obj.dying = true;
                pending.Add(obj);
            }
        }

        /// <summary>OnDestroy to every awake behaviour of the batch's objects and children, then they are gone.</summary>
        static void DestroyPending()
        {
            while (pending.Count > 0)
            {
                List<Object> batch = pending.Where(o => !o.destroyed).Distinct().ToList();
                pending.Clear();
                List<Component> gone = new List<Component>();
                foreach (Object o in batch)
                {
                    if (o is GameObject)
                        gone.AddRange(((GameObject)o).GetComponentsInChildren<Component>(true));
                    else if (!(o is Transform))
                        gone.Add((Component)o);
                }
                foreach (MonoBehaviour b in gone.Distinct().OfType<MonoBehaviour>().ToList())
                {
                    if (b.awoken)
                        Send(b, "OnDestroy");
                }
                foreach (Object o in batch)
                {
                    if (o is GameObject && ((GameObject)o).transform.parent != null)
                        ((GameObject)o).transform.parent.children.RemoveAll(t => ReferenceEquals(t, ((GameObject)o).transform));
                    else if (o is Component && !(o is Transform))
                        ((Component)o).gameObject.components.RemoveAll(c => ReferenceEquals(c, o));
                }
                foreach (Component c in gone)
                {
                    c.destroyed = true;
                    c.gameObject.destroyed |= c is Transform;
                }
            }
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            bodies.RemoveAll(b => b.destroyed);
        }
    }
}
