// Stands in for the Unity engine: the player loop that wakes, starts, updates and destroys objects and steps coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal sealed class Invocation
        {
            public readonly string MethodName;
            public readonly float At;

            public Invocation(string methodName, float at)
            {
                MethodName = methodName;
                At = at;
            }
        }

        private static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<KeyValuePair<Object, float>> PendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static int SuspendAwake;

        internal static void Reset()
        {
            foreach (var go in Objects.ToArray())
            {
                if (go._transform._parent == null) DestroyNow(go);
            }
            Objects.Clear();
            PendingDestroy.Clear();
            Coroutines.Clear();
        }

        #region Registry

        internal static void Register(GameObject go)
        {
            Objects.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            Objects.Remove(go);
        }

        internal static GameObject[] AllGameObjects()
        {
            return Objects.Where(go => !go._destroyed).ToArray();
        }

        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            return AllGameObjects().SelectMany(go => go._components.OfType<MonoBehaviour>()).ToArray();
        }

        #endregion

        #region Messages

        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = (type, name);
            MethodInfo method;
            if (Methods.TryGetValue(key, out method)) return method;
            for (var t = type; t != null && method == null; t = t.BaseType)
            {
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    .OrderBy(m => m.GetParameters().Length)
                    .FirstOrDefault();
            }
            Methods[key] = method;
            return method;
        }

        /// <summary>Calls a message's receiver, fitting the one argument to what it takes: dropped, or defaulted when missing.</summary>
        internal static object Invoke(object target, MethodInfo method, object arg)
        {
            try
            {
                var parameters = method.GetParameters();
                object[] args = null;
                if (parameters.Length == 1)
                {
                    var type = parameters[0].ParameterType;
                    args = new[] { arg ?? (type.IsValueType ? Activator.CreateInstance(type) : null) };
                }
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Fail(e.InnerException);
                return null;
            }
        }

        internal static void Fail(Exception e)
        {
            // With EngineHost.ThrowExceptions set, the exception is rethrown with its original
            // stack trace and leaves the frame. Unity never lets a script's exception out; it only
            // logs it, as the next line does, and carries on.
            if (EngineHost.ThrowExceptions) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
            Debug.LogException(e);
        }

        private static void Call(MonoBehaviour mb, string name, object arg = null)
        {
            var method = FindMethod(mb.GetType(), name);
            if (method == null) return;
            var result = Invoke(mb, method, arg);
            var routine = result as IEnumerator;
            // Any message that returns an IEnumerator is run as a coroutine here, including Awake
            // and Update. Unity runs Start and some event messages this way, but reports an error
            // for Awake, Update and the other per-frame messages.
            if (routine != null && !mb._destroyed) StartCoroutine(mb, routine);
        }

        internal static void SendToAll(string name, object arg)
        {
            foreach (var mb in Behaviours())
            {
                if (!mb._destroyed && mb.isActiveAndEnabled) Call(mb, name, arg);
            }
        }

        #endregion

        #region Activation

        private static void Wake(MonoBehaviour mb)
        {
            if (mb._awoken) return;
            mb._awoken = true;
            Call(mb, "Awake");
        }

        private static void SetEnabled(Behaviour b, bool on)
        {
            var mb = b as MonoBehaviour;
            if (mb != null) Call(mb, on ? "OnEnable" : "OnDisable");
            else if (on) b.OnEngineEnable();
            else b.OnEngineDisable();
        }

        private static IEnumerable<Component> Hierarchy(GameObject go)
        {
            foreach (var c in go._components.ToArray()) yield return c;
            foreach (var child in go._transform._children.ToArray())
            {
                foreach (var c in Hierarchy(child._gameObject)) yield return c;
            }
        }

        internal static HashSet<Behaviour> ActiveBehaviours(GameObject go)
        {
            return new HashSet<Behaviour>(Hierarchy(go).OfType<Behaviour>().Where(b => b.isActiveAndEnabled));
        }

        internal static void ActiveStateChanged(GameObject go, HashSet<Behaviour> before)
        {
            if (SuspendAwake > 0) return;
            foreach (var c in Hierarchy(go))
            {
                var mb = c as MonoBehaviour;
                if (c._destroyed) continue;
                if (mb != null && c._gameObject.activeInHierarchy) Wake(mb);
                var b = c as Behaviour;
                if (b == null || c._destroyed) continue;
                var now = b.isActiveAndEnabled;
                if (now != before.Contains(b)) SetEnabled(b, now);
                if (mb != null && !c._gameObject.activeInHierarchy) mb.StopAllCoroutines();
            }
        }

        /// <summary>Runs a scene's builder as the engine loads a scene: every object exists before the first Awake, then they wake in the order they were made.</summary>
        internal static void BuildScene(Action builder)
        {
            var existing = new HashSet<GameObject>(Objects);
            SuspendAwake++;
            try
            {
                builder();
            }
            finally
            {
                SuspendAwake--;
            }
            foreach (var go in Objects.Where(go => !existing.Contains(go) && go._transform._parent == null).ToArray())
            {
                if (!go._destroyed) ActiveStateChanged(go, new HashSet<Behaviour>());
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (SuspendAwake > 0) return;
            var b = c as Behaviour;
            if (b == null || !c._gameObject.activeInHierarchy) return;
            var mb = c as MonoBehaviour;
            if (mb != null) Wake(mb);
            if (!b._destroyed && b.isActiveAndEnabled) SetEnabled(b, true);
        }

        internal static void EnabledChanged(Behaviour b, bool wasActive)
        {
            var mb = b as MonoBehaviour;
            var now = b.isActiveAndEnabled;
            if (now == wasActive) return;
            if (now && mb != null) Wake(mb);
            SetEnabled(b, now);
        }

        #endregion

        #region Destroy

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (PendingDestroy.Any(p => ReferenceEquals(p.Key, obj))) return;
            PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed) return;
            var go = obj as GameObject;
            var component = obj as Component;
            if (component is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
                return;
            }
            if (go == null && component == null)
            {
                obj.OnDestroyed();
                return;
            }
            var all = go != null ? Hierarchy(go).ToArray() : new[] { component };
            foreach (var b in all.OfType<Behaviour>().Where(b => b.isActiveAndEnabled).ToArray()) SetEnabled(b, false);
            foreach (var mb in all.OfType<MonoBehaviour>().Where(m => m._awoken)) Call(mb, "OnDestroy");
            foreach (var c in all)
            {
                var mb = c as MonoBehaviour;
                if (mb != null)
                {
                    mb.StopAllCoroutines();
                    mb._invokes.Clear();
                }
                c.OnDestroyed();
            }
            if (go == null)
            {
                component._gameObject._components.Remove(component);
                return;
            }
            if (go._transform._parent != null) go._transform._parent._children.Remove(go._transform);
            DestroyTree(go);
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var child in go._transform._children.ToArray()) DestroyTree(child._gameObject);
            go.OnDestroyed();
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner._gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { _owner = owner };
            c._stack.Push(routine);
            owner._coroutines.Add(c);
            Coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            c._done = true;
            c._owner._coroutines.Remove(c);
            Coroutines.Remove(c);
        }

        private static void Advance(Coroutine c)
        {
            c._waitFor = null;
            c._frame = Time.frameCount;
            while (!c._done)
            {
                var top = c._stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    StopCoroutine(c);
                    Fail(e);
                    return;
                }
                if (c._done) return;
                if (!moved)
                {
                    c._stack.Pop();
                    if (c._stack.Count == 0)
                    {
                        StopCoroutine(c);
                        return;
                    }
                    continue;
                }
                var current = top.Current;
                var seconds = current as WaitForSeconds;
                var nested = current as IEnumerator;
                var other = current as Coroutine;
                if (seconds != null)
                {
                    c._resumeAt = Time.time + seconds._seconds;
                    c._waitFor = seconds;
                    return;
                }
                if (nested != null)
                {
                    c._stack.Push(nested);
                    continue;
                }
                if (other != null && other._done) continue;
                c._waitFor = current;
                return;
            }
        }

        internal static void ResumeCoroutines(Func<object, bool> ready)
        {
            foreach (var c in Coroutines.ToArray())
            {
                if (c._done || c._owner._destroyed) continue;
                if (ready(c._waitFor) && ResumeTime(c)) Advance(c);
            }
        }

        private static bool ResumeTime(Coroutine c)
        {
            if (c._waitFor is WaitForSeconds) return Time.time >= c._resumeAt - 1e-5f && c._frame < Time.frameCount;
            if (c._waitFor is WaitForEndOfFrame || c._waitFor is AsyncOperation) return true;
            return c._frame < Time.frameCount;
        }

        private static bool Waiting(object waitFor)
        {
            var other = waitFor as Coroutine;
            if (other != null) return !other._done;
            var op = waitFor as AsyncOperation;
            if (op != null) return !op.isDone;
            return false;
        }

        #endregion

        #region Frame

        internal static void Frame()
        {
            Time.Advance();
            Input.BeginFrame();
            var behaviours = Behaviours();
            foreach (var mb in behaviours)
            {
                if (!mb._started && !mb._destroyed && mb.isActiveAndEnabled)
                {
                    mb._started = true;
                    Call(mb, "Start");
                }
            }
            // FixedUpdate runs exactly once per frame, and WaitForFixedUpdate resumes right after
            // it. Unity runs the fixed step zero or more times per frame, depending on elapsed
            // time and the fixed timestep.
            RunStage(behaviours, "FixedUpdate");
            ResumeCoroutines(w => w is WaitForFixedUpdate);
            RunStage(behaviours, "Update");
            foreach (var b in AllGameObjects().SelectMany(go => go._components.OfType<Behaviour>()).Where(b => !(b is MonoBehaviour)).ToArray())
            {
                if (b.isActiveAndEnabled) b.EngineUpdate();
            }
            ResumeCoroutines(w => !(w is WaitForFixedUpdate) && !(w is WaitForEndOfFrame) && !Waiting(w));
            RunInvokes();
            RunStage(behaviours, "LateUpdate");
            SceneLoader.ProcessPending();
            // A coroutine waiting on the load goes on once the level is built, before its objects' Start.
            ResumeCoroutines(w => w is AsyncOperation && !Waiting(w));
            // Nothing is rendered before this step. In Unity, WaitForEndOfFrame resumes only after
            // cameras and the GUI have rendered the frame.
            ResumeCoroutines(w => w is WaitForEndOfFrame);
            ProcessDestroys();
            Input.EndFrame();
        }

        private static void RunStage(IEnumerable<MonoBehaviour> behaviours, string name)
        {
            foreach (var mb in behaviours)
            {
                if (mb._started && !mb._destroyed && mb.isActiveAndEnabled) Call(mb, name);
            }
        }

        private static void RunInvokes()
        {
            foreach (var mb in Behaviours())
            {
                if (mb._destroyed || !mb._gameObject.activeInHierarchy) continue;
                foreach (var invocation in mb._invokes.ToArray())
                {
                    if (Time.time < invocation.At - 1e-5f) continue;
                    mb._invokes.Remove(invocation);
                    var method = FindMethod(mb.GetType(), invocation.MethodName);
                    if (method != null) Invoke(mb, method, null);
                }
            }
        }

        internal static void ProcessDestroys()
        {
            foreach (var pending in PendingDestroy.ToArray())
            {
                if (Time.time < pending.Value - 1e-5f) continue;
                PendingDestroy.Remove(pending);
                DestroyNow(pending.Key);
            }
        }

        #endregion
    }
}
