// Stand-in for Unity's engine (UnityEngine): the host side (frame loop, messages, destroy flush) and Time.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// The raw deltaTime, unlike Unity, which smooths it over recent frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime => 0.02f;
        /// <summary>
        /// Advances only by each Tick's deltaTime, so it always equals time, unlike Unity's
        /// wall-clock value.
        /// </summary>
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        private static readonly List<Object> pending = new List<Object>();
        private static readonly HashSet<Object> pendingSet = new HashSet<Object>(ReferenceEqualityComparer.Instance);
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int building, frame;

        public static void Tick(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            Input.Latch();
            Component[] list = components.ToArray();
            foreach (Component c in list) if (c.live && !c.started && !c.destroyed) { c.started = true; Send(c, "Start"); }
            foreach (Component c in list) if (c.live && c.started && !c.destroyed) Send(c, "Update");
            Coroutines.Resume(false);
            DG.Tweening.TweenRunner.Step();
            foreach (Component c in list) if (c.live && c.started && !c.destroyed) Send(c, "LateUpdate");
            // Physics steps once a tick by the whole deltaTime after LateUpdate, whereas Unity
            // runs it in fixed steps, 0.02 s by default, before Update.
            Physics2D.Step(deltaTime);
            Coroutines.Resume(true);
            while (pending.Count > 0)
            {
                Object[] dying = pending.ToArray();
                pending.Clear();
                pendingSet.Clear();
                foreach (Object o in dying) Kill(o);
                objects.RemoveAll(g => g.destroyed);
                components.RemoveAll(c => c.destroyed);
            }
        }

        // Everything goes at once, prefabs too, without messages.
        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            objects.Clear();
            components.Clear();
            pending.Clear();
            pendingSet.Clear();
            Coroutines.Clear();
            Physics2D.Clear();
            Input.Clear();
            DG.Tweening.TweenRunner.Clear();
            Resources.Clear();
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
            frame = 0;
        }

        public static void PointerDown(Vector2 screen) => Input.Press(screen);
        public static void PointerMove(Vector2 screen) => Input.Move(screen);
        public static void PointerUp() => Input.Release();
        public static void AddResource(string path, Object asset) => Resources.Add(path, asset);

        public static void Tap(GameObject target)
        {
            if (target == null || !target.activeInHierarchy) return;
            for (Transform t = target.transform; t != null; t = t.parent)
                if (t.gameObject.components.Exists(c => c is CanvasGroup g && g.enabled && !g.blocksRaycasts)) return;
            // Down and click are sent back to back with no raycast and no pointer-up, while
            // Unity's event system sends a pointer-up between them.
            var data = new PointerEventData { position = Input.mousePosition };
            Handle<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            Handle<IPointerClickHandler>(target, h => h.OnPointerClick(data));
        }

        // As Unity's event system: the handlers on the first object, from the target upwards, that has any.
        private static void Handle<T>(GameObject target, Action<T> call)
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                List<Component> handlers = t.gameObject.components.FindAll(c => c is T && c.live);
                foreach (Component c in handlers)
                    try { call((T)(object)c); } catch (Exception e) { Console.Error.WriteLine(e); }
                if (handlers.Count > 0) return;
            }
        }

        // Found by name on the script's type and its bases, any visibility; an exception is logged, as Unity does.
        internal static void Send(Component c, string message, object arg = null)
        {
            if (!(c is MonoBehaviour)) return;
            Type type = c.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        mi => mi.Name == message && mi.GetParameters().Length <= 1);
                methods[(type, message)] = m;
            }
            if (m == null) return;
            // A message written as an IEnumerator, such as Start, comes back here as an iterator
            // that never runs, while Unity runs such a Start as a coroutine.
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        internal static void Refresh(GameObject g)
        {
            if (building > 0 || g.destroyed) return;
            foreach (Component c in g.components.ToArray()) Refresh(c);
            foreach (Transform child in g.transform.children.ToArray()) Refresh(child.gameObject);
        }

        // Awake the first time the object is active; OnEnable/OnDisable on each switch.
        internal static void Refresh(Component c)
        {
            if (building > 0 || c.destroyed) return;
            if (!c.awoken && c.gameObject.activeInHierarchy) { c.awoken = true; Send(c, "Awake"); }
            bool active = c.gameObject.activeInHierarchy;
            bool on = active && !c.destroyed && !(c is Behaviour b && !b.m_Enabled);
            if (on == c.live) return;
            c.live = on;
            if (!active) Coroutines.Stop(c);
            c.Switched(on);
            Send(c, on ? "OnEnable" : "OnDisable");
        }

        internal static void Destroy(Object o)
        {
            if (o != null && pendingSet.Add(o)) pending.Add(o);
        }

        internal static bool Dying(Component c)
        {
            if (pendingSet.Contains(c)) return true;
            for (Transform t = c.transform; !ReferenceEquals(t, null); t = t.parent)
                if (pendingSet.Contains(t.gameObject)) return true;
            return false;
        }

        private static void Kill(Object o)
        {
            if (o.destroyed) return;
            var dead = new List<Component>();
            // A Transform, or an object that is neither GameObject nor component, is only marked
            // destroyed, while Unity refuses to destroy a Transform and logs an error.
            if (o is GameObject g) Gather(g, dead);
            else if (o is Component one && !(one is Transform)) dead.Add(one);
            else { o.destroyed = true; return; }
            foreach (Component c in dead)
                if (c.live) { c.live = false; c.Switched(false); Send(c, "OnDisable"); }
            foreach (Component c in dead) if (c.awoken) Send(c, "OnDestroy");
            // Unlinked while still alive: list removal compares with Unity's null.
            if (o is Component single) single.gameObject.components.Remove(single);
            else ((GameObject)o).transform.Attach(null);
            foreach (Component c in dead)
            {
                c.destroyed = true;
                if (o is GameObject) c.gameObject.destroyed = true;
                Coroutines.Stop(c);
            }
        }

        private static void Gather(GameObject g, List<Component> into)
        {
            into.AddRange(g.components);
            foreach (Transform child in g.transform.children) Gather(child.gameObject, into);
        }
    }
}
