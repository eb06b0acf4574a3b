// Stand-in for the Unity player loop: the scene's objects, Awake/Start/Update by name, coroutines,
// audio playback time, deferred Destroy and Instantiate. Host entry points: Step, Reset, Focus.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly HashSet<Component> awoken = new HashSet<Component>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void Step(float seconds)
        {
            Time.Advance(seconds);
            Input.BeginFrame();
            // The loop calls only Start and then Update. Unity also sends FixedUpdate and
            // LateUpdate each frame, but this Step never calls them.
            for (int i = 0; i < components.Count; i++)
            {
                if (components[i] is Behaviour b && !b.started && Runs(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            int count = components.Count;
            for (int i = 0; i < count; i++)
                if (components[i] is Behaviour b && b.started && Runs(b)) Call(b, "Update");
            int frame = Time.frameCount;
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.done || !Alive(co)) continue;
                // A yielded Coroutine falls to the default case, so the caller resumes on the next
                // frame. Unity would instead wait for that coroutine to end. WaitForSeconds needs
                // both a later frame and Time.time: yielding 0.5 s at time 1.0 resumes at the
                // first later frame where time reaches 1.5.
                bool ready = co.wait switch
                {
                    WaitForEndOfFrame _ => false,
                    WaitForSeconds _ => co.frame < frame && Time.time >= co.resumeAt,
                    WWW www => www.isDone,
                    _ => co.frame < frame,
                };
                if (ready) Resume(co);
            }
            foreach (Component c in components)
                if (c is AudioSource source && !c.destroyed && c.gameObjectRaw.activeInHierarchy) source.Advance(Time.deltaTime);
            foreach (Coroutine co in routines.ToArray())
                if (!co.done && co.wait is WaitForEndOfFrame && Alive(co)) Resume(co);
            routines.RemoveAll(co => co.done);
            DestroyQueued();
        }

        /// <summary>Empties the scene and resets time, input and the stand-in services.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            objects.Clear();
            components.Clear();
            destroyQueue.Clear();
            routines.Clear();
            awoken.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Forget();
            EventSystems.EventSystem.current = null;
            Advertisements.Advertisement.Reset();
            Purchasing.UnityPurchasing.Reset();
        }

        /// <summary>The application gains (true) or loses (false) focus.</summary>
        public static void Focus(bool hasFocus)
        {
            foreach (Component c in components.ToArray())
                if (c is Behaviour b && !b.destroyed && b.gameObjectRaw.activeInHierarchy) Call(b, "OnApplicationFocus", hasFocus);
        }

        static bool Runs(Behaviour b) => !b.destroyed && !b.gameObjectRaw.doomed && b.enabled && b.gameObjectRaw.activeInHierarchy;

        static bool Alive(Coroutine co)
        {
            if (!co.owner.destroyed && co.owner.gameObjectRaw.activeInHierarchy) return true;
            co.done = true;
            return false;
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.gameObjectRaw = go;
            go.components.Add(c);
            components.Add(c);
        }

        /// <summary>Calls Awake once on every component of the active part of go's hierarchy.</summary>
        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            AwakenTree(go);
        }

        internal static void AwakenOne(Component c)
        {
            if (awoken.Add(c)) Call(c, "Awake");
        }

        static void AwakenTree(GameObject go)
        {
            if (!go.activeSelf) return;
            foreach (Component c in go.components.ToArray()) AwakenOne(c);
            foreach (Transform child in go.transformRaw.children.ToArray()) AwakenTree(child.gameObjectRaw);
        }

        internal static void Call(Component target, string name, params object[] args)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                Type[] types = Array.ConvertAll(args, a => a.GetType());
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, types, null);
                methods[(type, name)] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(type.Name + "." + name, e.InnerException);
            }
        }

        static void LogException(string where, Exception e)
        {
            MethodBase at = new StackTrace(e).GetFrame(0)?.GetMethod();
            Debug.LogError("Exception in " + where + ": " + e.GetType().Name + ": " + e.Message + (at == null ? "" : " (at " + at.DeclaringType?.Name + "." + at.Name + ")"));
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, body = body };
            routines.Add(co);
            Resume(co);
            return co;
        }

        static void Resume(Coroutine co)
        {
            try
            {
                if (!co.body.MoveNext())
                {
                    co.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                co.done = true;
                LogException(co.owner.GetType().Name + " coroutine", e);
                return;
            }
            co.wait = co.body.Current;
            co.frame = Time.frameCount;
            if (co.wait is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
        }

        internal static void StopRoutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine co in routines)
                if (match(co)) co.done = true;
        }

        /// <summary>Stops the coroutines of behaviours whose object is no longer active in the hierarchy.</summary>
        internal static void StopInactiveRoutines() =>
            StopRoutines(co => co.owner.destroyed || !co.owner.gameObjectRaw.activeInHierarchy);

        static void DestroyQueued()
        {
            if (destroyQueue.Count == 0) return;
            Object[] queued = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object o in queued)
            {
                if (o.destroyed) continue;
                // A queued Transform matches neither branch below and is skipped without a
                // message. Unity also refuses to destroy a Transform, but it logs an error.
                if (o is GameObject go)
                {
                    go.transformRaw.parentRaw?.children.Remove(go.transformRaw);
                    // The object and its children are only flagged and then dropped from the
                    // lists. OnDisable and OnDestroy, which Unity sends to destroyed behaviours,
                    // are not called here.
                    MarkDestroyed(go);
                }
                else if (o is Component c && !(c is Transform))
                {
                    c.destroyed = true;
                    c.gameObjectRaw.components.Remove(c);
                }
                else if (!(o is Component)) o.destroyed = true;
            }
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
            StopRoutines(co => co.owner.destroyed);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transformRaw.children) MarkDestroyed(child.gameObjectRaw);
        }

        /// <summary>Copies source and its children, remapping references into the copied hierarchy.</summary>
        internal static GameObject Clone(GameObject source, Vector3 position)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject copy = CloneTree(source, null, map, pairs);
            copy.name = source.name + "(Clone)";
            copy.transformRaw.position = position;
            foreach ((Component from, Component to) in pairs) CopyState(from, to, map);
            Awaken(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject go = new GameObject(source.name) { layer = source.layer };
            go.SetActiveRaw(source.activeSelf);
            Transform from = source.transformRaw;
            if (from is RectTransform rect)
                go.transformRaw.ReplaceWith(new RectTransform { sizeDelta = rect.sizeDelta, anchoredPosition = rect.anchoredPosition });
            Transform to = go.transformRaw;
            if (parent != null)
            {
                to.parentRaw = parent;
                parent.children.Add(to);
            }
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            map[source] = go;
            map[from] = to;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(go, made);
                map[c] = made;
                pairs.Add((c, made));
            }
            foreach (Transform child in from.children) CloneTree(child.gameObjectRaw, to, map, pairs);
            return go;
        }

        static void CopyState(Component from, Component to, Dictionary<Object, Object> map)
        {
            Type type = from.GetType();
            // Only public writable instance fields are copied, and an array is cloned with its
            // elements remapped. Unity's Instantiate also copies private fields marked
            // SerializeField and gives the copy its own List instances. Here, private fields keep
            // what the constructor gives them, and a List is shared by reference with the source.
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (!f.IsInitOnly) f.SetValue(to, Remap(f.GetValue(from), map));
            foreach (PropertyInfo p in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                bool engineState = p.DeclaringType.Assembly == typeof(Engine).Assembly && p.DeclaringType != typeof(Object) && p.DeclaringType != typeof(Component);
                if (engineState && p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
                    p.SetValue(to, Remap(p.GetValue(from), map));
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    if (copy.GetValue(i) is Object element && map.TryGetValue(element, out Object m)) copy.SetValue(m, i);
                return copy;
            }
            return value;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal object wait;
        internal int frame;
        internal float resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
