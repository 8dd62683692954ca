// Stand-in for the game engine (not available on these machines): the player loop — messages,
// Start/Update, coroutines, trigger checks and end-of-frame destroys.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class World
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<string[]> messages = new List<string[]>();
        static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int frame;

        /// <summary>
        /// Time advances by a fixed 1/60 s each frame, unlike Unity, where it follows the real
        /// length of each frame.
        /// </summary>
        internal static double time { get { return frame / 60.0; } }

        internal static IEnumerable<GameObject> AllObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject root in roots.ToArray()) Collect(root.transform, list);
            return list;
        }

        static void Collect(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform c in t.children) Collect(c, list);
        }

        internal static List<Behaviour> Behaviours(bool activeOnly)
        {
            var list = new List<Behaviour>();
            foreach (GameObject go in AllObjects())
                if (!activeOnly || go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Behaviour b) list.Add(b);
            return list;
        }

        internal static bool Live(Behaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        /// <summary>Sends Awake/OnEnable or OnDisable to the objects below go whose active state changed.</summary>
        internal static void Refresh(GameObject go)
        {
            bool now = go.activeInHierarchy;
            if (now != go.notifiedActive)
            {
                go.notifiedActive = now;
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is Behaviour b) || b.destroyed) continue;
                    if (now) Wake(b);
                    else
                    {
                        if (b.awoken && b.enabled) Call(b, "OnDisable");
                        coroutines.ForEach(co => { if (co.owner == b) co.done = true; });
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static object Call(Behaviour b, string method, params object[] args)
        {
            MethodInfo m = Find(b.GetType(), method, args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Host.LogException(e.InnerException);
                return null;
            }
        }

        static MethodInfo Find(Type type, string name, int count)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == count) { found = m; break; }
            return methods[(type, name)] = found;
        }

        internal static void Step(Coroutine co)
        {
            co.lastFrame = frame;
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
                // Only WaitForSeconds delays the next step; any other yielded value, a nested
                // coroutine included, resumes on the next frame, whereas Unity waits for a yielded
                // coroutine to finish.
                co.resumeAt = co.routine.Current is WaitForSeconds w ? time + w.seconds - 1e-6 : 0;
            }
            catch (Exception e)
            {
                co.done = true;
                Host.LogException(e);
            }
        }

        internal static void RunFrame()
        {
            frame++;
            string[][] queued = messages.ToArray();
            messages.Clear();
            foreach (string[] m in queued)
            {
                GameObject target = GameObject.Find(m[0]);
                if (target == null) Debug.LogError("UnitySendMessage: no object named " + m[0]);
                else target.SendMessage(m[1], m[2]);
            }
            foreach (Behaviour b in Behaviours(true))
                if (!b.started && b.awoken && Live(b)) { b.started = true; Call(b, "Start"); }
            foreach (Behaviour b in Behaviours(true))
                if (b.started && Live(b)) Call(b, "Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner.destroyed) co.done = true;
                if (!co.done && co.lastFrame < frame && time >= co.resumeAt) Step(co);
            }
            coroutines.RemoveAll(co => co.done);
            CheckTriggers();
            DestroyPending();
        }

        /// <summary>
        /// Only OnTriggerEnter is sent, once when a pair starts touching; Unity also sends
        /// OnTriggerStay while the pair stays in contact and OnTriggerExit when it separates.
        /// </summary>
        static void CheckTriggers()
        {
            var colliders = new List<Collider>();
            foreach (Behaviour b in Behaviours(true))
                if (b is Collider c && Live(c)) colliders.Add(c);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!a.Touches(b)) continue;
                    now.Add((a, b));
                    if (overlaps.Contains((a, b))) continue;
                    Trigger(a.gameObject, b);
                    Trigger(b.gameObject, a);
                }
            overlaps = now;
        }

        static void Trigger(GameObject go, Collider other)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour m && Live(m)) Call(m, "OnTriggerEnter", other);
        }

        static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list)
                {
                    if (o.destroyed) continue;
                    if (o is GameObject go) DestroyTree(go, true);
                    else if (o is Component c)
                    {
                        DestroyComponent(c);
                        c.gameObject.components.Remove(c);
                    }
                }
            }
        }

        static void DestroyTree(GameObject go, bool top)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject, false);
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            go.destroyed = true;
            if (!top) return;
            if (go.transform._parent == null) roots.Remove(go);
            else go.transform._parent.children.Remove(go.transform);
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b && b.awoken)
            {
                if (b.enabled && b.gameObject.notifiedActive) Call(b, "OnDisable");
                Call(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        /// <summary>
        /// Objects are marked destroyed without OnDisable or OnDestroy being sent, unlike Unity's
        /// scene unload, which sends both.
        /// </summary>
        internal static void Clear()
        {
            foreach (GameObject go in AllObjects())
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            roots.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            messages.Clear();
            overlaps.Clear();
            frame = 0;
        }
    }
}
