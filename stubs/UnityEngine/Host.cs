// Stand-in for the Unity engine's player loop (Host is not a Unity type): it holds the scene, runs
// frames of 0.02 s (Awake, OnEnable, Start, FixedUpdate, contacts, Update, coroutines, Invoke),
// delivers the contacts a host declares, copies objects for Instantiate and prints the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; public double until; public bool dead; }
        class Timed { public MonoBehaviour owner; public string method; public Action action; public double at; public float repeat; public bool dead; }
        class Contact { public GameObject a, b; public string kind; public bool entered; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Timed> timers = new List<Timed>();
        static readonly List<Contact> contacts = new List<Contact>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static double clock;
        static int frame;

        /// <summary>The last level that Application.LoadLevel asked for, or null.</summary>
        public static string LevelRequested;

        /// <summary>Empties the scene and the clock; level and levelName are what Unity loaded.</summary>
        public static void Reset(int level = 0, string levelName = "")
        {
            foreach (GameObject o in objects) o.destroyed = true;
            objects.Clear();
            routines.Clear();
            timers.Clear();
            contacts.Clear();
            clock = 0;
            frame = 0;
            Time.timeScale = 1;
            Input.mouseDown = false;
            Random.generator = new System.Random(0);
            LevelRequested = null;
            Application.loadedLevel = level;
            Application.loadedLevelName = levelName;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / 0.02f); i > 0; i--) Step();
        }

        public static void Step()
        {
            frame++;
            // deltaTime is always 0.02 s scaled by timeScale, so runs repeat exactly. In Unity it
            // follows the real length of each frame.
            Time.deltaTime = 0.02f * Time.timeScale;
            clock += Time.deltaTime;
            Wake();
            // A Start that returns IEnumerator is only called, and the routine it returns is
            // dropped. Unity runs such a Start as a coroutine.
            EachBehaviour(b => { if (b.enabled && !b.started) { b.started = true; Call(b, "Start", null); } });
            // FixedUpdate runs exactly once a frame, and Time.fixedDeltaTime is not read. Unity
            // runs it zero or more times a frame, in steps of fixedDeltaTime.
            EachBehaviour(b => { if (b.enabled && b.started) Call(b, "FixedUpdate", null); });
            // A contact begins in the first frame both sides are live, and stays from then on.
            foreach (Contact c in contacts.ToArray())
            {
                string message = c.entered ? "Stay" : "Enter";
                c.entered = Live(c.a) && Live(c.b);
                if (c.entered) { Send(c.a, c.kind + message, c.b); Send(c.b, c.kind + message, c.a); }
            }
            EachBehaviour(b => { if (b.enabled && b.started) Call(b, "Update", null); });
            foreach (Routine r in routines.ToArray())
            {
                if (r.owner.destroyed) r.dead = true;
                if (!r.dead && frame > r.frame && clock >= r.until - 1e-6) Advance(r);
            }
            routines.RemoveAll(r => r.dead);
            foreach (Timed t in timers.ToArray())
            {
                if (t.dead || clock < t.at - 1e-6) continue;
                if (t.repeat >= 0) t.at += t.repeat; else t.dead = true;
                if (t.owner == null) t.action();
                else if (t.owner.destroyed) t.dead = true;
                else Call(t.owner, t.method, null);
            }
            timers.RemoveAll(t => t.dead);
        }

        /// <summary>Presses the mouse at a screen point for one frame.</summary>
        public static void Click(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.mouseDown = true;
            Step();
            Input.mouseDown = false;
        }

        /// <summary>Two objects touch from the next frame: trigger messages if either collider is a trigger, else collision ones.</summary>
        public static void Touch(GameObject a, GameObject b)
        {
            // Messages go out for any declared pair, whatever Rigidbody components the objects
            // have. In Unity a contact needs a rigidbody on at least one side before collision or
            // trigger messages are sent.
            contacts.Add(new Contact { a = a, b = b, kind = IsTrigger(a) || IsTrigger(b) ? "OnTrigger" : "OnCollision" });
        }

        public static void Part(GameObject a, GameObject b)
        {
            Contact c = contacts.Find(k => (k.a == a && k.b == b) || (k.a == b && k.b == a));
            if (c == null) return;
            contacts.Remove(c);
            if (c.entered && Live(a) && Live(b)) { Send(a, c.kind + "Exit", b); Send(b, c.kind + "Exit", a); }
        }

        static bool IsTrigger(GameObject o) { return o.collider != null && o.collider.isTrigger; }
        static bool Live(GameObject o) { return o.activeInHierarchy && (o.collider == null || o.collider.enabled); }

        /// <summary>The stand-in renderer: a line for each active object a player sees or hears something of.</summary>
        public static string Screen()
        {
            StringBuilder screen = new StringBuilder();
            foreach (GameObject o in objects.Where(g => g.activeInHierarchy))
            {
                List<string> parts = o.components.Select(Show).Where(p => p != null).ToList();
                if (parts.Count > 0) screen.AppendLine(o.name + ": " + string.Join(" | ", parts));
            }
            return screen.ToString();
        }

        /// <summary>The active objects of that name, in scene order.</summary>
        public static GameObject[] FindAll(string name)
        {
            return objects.FindAll(o => o.name == name && o.activeInHierarchy).ToArray();
        }

        public static string Prefs()
        {
            return string.Join(Environment.NewLine, PlayerPrefs.values.Select(kv => kv.Key + "=" + kv.Value));
        }

        static string Show(Component c)
        {
            if (c is Behaviour && !((Behaviour)c).enabled) return null;
            if (c is Text) return "\"" + ((Text)c).text + "\"";
            if (c is Slider) return "slider " + Number(((Slider)c).value) + "/" + Number(((Slider)c).maxValue);
            if (c is Image) return "fill " + Number(((Image)c).fillAmount);
            if (c is RawImage) return "image " + ((RawImage)c).texture;
            if (c is Button) return ((Button)c).interactable ? "button" : "button off";
            if (c is Light) return "light " + Number(((Light)c).intensity);
            if (c is Renderer) return ((Renderer)c).enabled ? "seen" : "hidden";
            if (c is Camera) return "camera";
            if (c is ParticleEmitter) return ((ParticleEmitter)c).enabled && ((ParticleEmitter)c).emit ? "emits" : null;
            AudioSource audio = c as AudioSource;
            if (audio != null) return audio.isPlaying ? "plays " + (audio.clip ? audio.clip.name : "sound") + " at " + Number(audio.volume) : null;
            Animator anim = c as Animator;
            if (anim == null || (anim.parameters.Count == 0 && anim.playing == null)) return null;
            return "anim" + string.Concat(anim.parameters.Select(p => " " + p.Key + "=" + (p.Value is float ? Number((float)p.Value) : p.Value)))
                + (anim.playing == null ? "" : " playing " + anim.playing);
        }

        static string Number(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }

        static void EachBehaviour(Action<Behaviour> action)
        {
            foreach (GameObject o in objects.ToArray())
            {
                if (!o.activeInHierarchy) continue;
                foreach (Behaviour b in o.components.OfType<Behaviour>().ToArray())
                {
                    if (!b.destroyed && o.activeInHierarchy) action(b);
                }
            }
        }

        // Awake and OnEnable for everything that became active or enabled, until nothing new wakes.
        static void Wake()
        {
            bool woke = true;
            while (woke)
            {
                woke = false;
                EachBehaviour(b =>
                {
                    if (!b.awoken) { b.awoken = woke = true; Call(b, "Awake", null); }
                    if (b.enabled && !b.enableSeen) { b.enableSeen = woke = true; Call(b, "OnEnable", null); }
                });
            }
            foreach (GameObject o in objects)
                foreach (Behaviour b in o.components.OfType<Behaviour>()) if (!b.enabled) b.enableSeen = false;
        }

        // Deactivating an object stops its coroutines; its next activation calls OnEnable again.
        internal static void Deactivated()
        {
            foreach (Routine r in routines) if (!r.owner.gameObject.activeInHierarchy) r.dead = true;
            foreach (GameObject o in objects)
            {
                if (o.activeInHierarchy) continue;
                foreach (Behaviour b in o.components.OfType<Behaviour>()) b.enableSeen = false;
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine '" + name + "' couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            if (body == null) return null;
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
            return new Coroutine();
        }

        static void Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) { r.dead = true; return; }
            }
            catch (Exception e)
            {
                r.dead = true;
                Report(r.owner, e);
                return;
            }
            // Any yielded value other than WaitForSeconds waits just one frame here, including a
            // Coroutine from StartCoroutine. In Unity, yielding a Coroutine waits until that
            // routine has finished.
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.frame = frame;
            r.until = clock + (wait == null ? 0 : wait.seconds);
        }

        internal static void Later(MonoBehaviour owner, string method, float time, float repeat, Action action)
        {
            timers.Add(new Timed { owner = owner, method = method, at = clock + time, repeat = repeat, action = action });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            foreach (Timed t in timers) if (t.owner == owner && t.method == method) t.dead = true;
        }

        static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(all).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            methods[key] = found;
            return found;
        }

        // Calls a method by name (any access), handing over arg as its parameter takes it.
        internal static object Call(Component target, string name, object arg)
        {
            MethodInfo m = Method(target.GetType(), name);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            try
            {
                return m.Invoke(target, ps.Length == 0 ? null : new[] { Adapt(arg, ps[0].ParameterType) });
            }
            catch (Exception e)
            {
                Report(target, e is TargetInvocationException ? e.InnerException : e);
                return null;
            }
        }

        /// <summary>Sends a message to every component of the object, as SendMessage and contacts do.</summary>
        internal static void Send(GameObject target, string name, object arg)
        {
            // A message that no component takes is dropped silently. Unity's SendMessage, with its
            // default options, logs an error when nothing receives it.
            foreach (Component c in target.components.ToArray())
            {
                IEnumerator routine = Call(c, name, arg) as IEnumerator;
                if (routine != null) StartRoutine((MonoBehaviour)c, routine, name);
            }
        }

        // An object handed over becomes its Collider or a Collision where the method takes one.
        static object Adapt(object arg, Type type)
        {
            GameObject other = arg as GameObject;
            if (other != null && type == typeof(Collision)) return new Collision(other);
            if (other != null && typeof(Component).IsAssignableFrom(type)) return other.GetComponent(type);
            if (arg is IConvertible && type.IsPrimitive) return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
            return arg;
        }

        static void Report(Component target, Exception e)
        {
            Console.Error.WriteLine(e.GetType().Name + " in " + target.GetType().Name + " on " + target.name + ": " + e.Message);
        }

        // The game copies whole objects (prefabs) only.
        internal static GameObject Clone(Object original)
        {
            GameObject source = (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>()) Remap(c, map);
            return copy;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.Attach(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(k => !(k is Transform)))
            {
                Component k = (Component)c.Copy();
                k.gameObject = copy;
                Behaviour b = k as Behaviour;
                if (b != null) b.awoken = b.started = b.enableSeen = false;
                copy.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in source.transform.children) Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        // References into the copied hierarchy point at the copies; lists and tables are copied too.
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            if (c is Transform) return;
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object) f.SetValue(c, Mapped(v, map));
                    else if (v is Array)
                    {
                        Array items = (Array)((Array)v).Clone();
                        for (int i = 0; i < items.Length; i++) items.SetValue(Mapped(items.GetValue(i), map), i);
                        f.SetValue(c, items);
                    }
                    else if (v is IList)
                    {
                        IList items = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object item in (IList)v) items.Add(Mapped(item, map));
                        f.SetValue(c, items);
                    }
                    else if (v is IDictionary) f.SetValue(c, Activator.CreateInstance(v.GetType(), v));
                }
            }
        }

        static object Mapped(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object, copy;
            return (object)o != null && map.TryGetValue(o, out copy) ? copy : v;
        }

        /// <summary>
        /// Removal happens at once, so behaviours that run later in the same frame no longer see
        /// the object. Unity's Object.Destroy takes effect only after the current Update loop.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (!obj) return;
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
                go.transform.Attach(null);
                foreach (Component c in go.components) c.destroyed = true;
                objects.Remove(go);
            }
            else if (component != null) component.gameObject.components.Remove(component);
            obj.destroyed = true;
        }
    }
}
