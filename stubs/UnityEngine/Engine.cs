// Stand-in for the Unity engine: the player loop. Messages are found by reflection (the most
// derived declaration wins) and an exception in one is written to standard error while the frame
// goes on. One frame is 1/60 s: Start, FixedUpdate and physics, Update, coroutines and invokes,
// animators, LateUpdate, OnGUI, then pending destroys and a pending level load.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const float FrameSeconds = 1f / 60f;
        const double Epsilon = 1e-6;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<MonoBehaviour> heldBack = new List<MonoBehaviour>();
        internal static bool holdAwake;
        internal static double time;
        internal static int frameCount;

        static readonly Dictionary<Tuple<Type, string>, MethodInfo> _methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

        internal sealed class Invocation
        {
            internal readonly MonoBehaviour owner;
            internal readonly string method;
            internal double due;
            internal readonly float repeat;

            internal Invocation(MonoBehaviour owner, string method, double due, float repeat)
            {
                this.owner = owner;
                this.method = method;
                this.due = due;
                this.repeat = repeat;
            }
        }

        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        static MethodInfo Method(Type type, string name)
        {
            Tuple<Type, string> key = Tuple.Create(type, name);
            if (!_methods.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && !m.IsGenericMethod);
                }
                _methods[key] = found;
            }
            return found;
        }

        internal static void Send(MonoBehaviour script, string message, params object[] args)
        {
            MethodInfo method = Method(script.GetType(), message);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(script, args.Take(method.GetParameters().Length).ToArray());
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        internal static void SendToObject(GameObject go, string message, object argument)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour script && !script.destroyed)
                {
                    Send(script, message, argument);
                }
            }
        }

        static void Awaken(MonoBehaviour script)
        {
            script.awoken = true;
            Send(script, "Awake");
            if (script.enabled && !script.destroyed)
            {
                Send(script, "OnEnable");
            }
        }

        // Awake and OnEnable for a new component, held back while a scene is being built and
        // until an inactive object is activated.
        internal static void Wake(Component c)
        {
            if (c is MonoBehaviour script && !c.owner.isAsset)
            {
                if (holdAwake)
                {
                    heldBack.Add(script);
                }
                else if (c.owner.activeInHierarchy)
                {
                    Awaken(script);
                }
            }
        }

        internal static void ReleaseHeld()
        {
            holdAwake = false;
            MonoBehaviour[] held = heldBack.ToArray();
            heldBack.Clear();
            foreach (MonoBehaviour script in held)
            {
                if (!script.destroyed && !script.awoken && script.owner.activeInHierarchy)
                {
                    Awaken(script);
                }
            }
        }

        internal static void Activate(GameObject go)
        {
            if (holdAwake || go.isAsset)
            {
                return;
            }
            foreach (MonoBehaviour script in go.GetComponentsInChildren<MonoBehaviour>())
            {
                if (!script.awoken)
                {
                    Awaken(script);
                }
                else if (script.enabled)
                {
                    Send(script, "OnEnable");
                }
            }
        }

        // The awake, enabled scripts on active scene objects, in creation order.
        internal static List<MonoBehaviour> Scripts()
        {
            return Object.FindObjectsOfType<MonoBehaviour>().Where(s => s.awoken && s.enabled).ToList();
        }

        static bool Runs(MonoBehaviour script)
        {
            return !script.destroyed && script.enabled && script.owner.activeInHierarchy;
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour script in Scripts())
            {
                if (script.started && Runs(script))
                {
                    Send(script, message);
                }
            }
        }

        internal static void Frame()
        {
            frameCount++;
            time += FrameSeconds * Time.timeScale;
            Input.BeginFrame();

            List<MonoBehaviour> starting;
            while ((starting = Scripts().Where(s => !s.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour script in starting)
                {
                    if (!script.started && Runs(script))
                    {
                        script.started = true;
                        Send(script, "Start");
                    }
                }
            }

            // A time scale of 0 freezes the fixed step, as in Unity.
            if (Time.timeScale > 0)
            {
                // Exactly one FixedUpdate and physics step run per frame here, while Unity runs as
                // many fixed steps as the elapsed time and its fixed timestep call for.
                Broadcast("FixedUpdate");
                Physics2D.Step();
            }
            Broadcast("Update");
            StepCoroutines();
            StepInvokes();
            foreach (Animator animator in Object.FindObjectsOfType<Animator>())
            {
                if (animator.enabled)
                {
                    animator.Advance();
                }
            }
            Broadcast("LateUpdate");
            // OnGUI is sent once per frame here, whereas Unity calls it once for each GUI event,
            // usually several times a frame.
            Broadcast("OnGUI");
            EndOfFrame();
        }

        static bool Gone(MonoBehaviour owner)
        {
            return owner.destroyed || owner.owner.destroyed;
        }

        static void StepCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && !Gone(c.owner) && c.lastFrame != frameCount && time + Epsilon >= c.resumeAt)
                {
                    c.Step();
                }
            }
            coroutines.RemoveAll(c => c.done || Gone(c.owner));
        }

        static void StepInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (Gone(i.owner) || time + Epsilon < i.due || !invokes.Contains(i))
                {
                    continue;
                }
                if (i.repeat < 0)
                {
                    invokes.Remove(i);
                }
                else
                {
                    do
                    {
                        i.due += Math.Max(i.repeat, Epsilon);
                    }
                    while (i.due <= time);
                }
                MethodInfo method = Method(i.owner.GetType(), i.method);
                try
                {
                    method.Invoke(i.owner, null);
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }
            invokes.RemoveAll(i => Gone(i.owner));
        }

        static void EndOfFrame()
        {
            List<KeyValuePair<Object, double>> due = pendingDestroys.Where(p => p.Value <= time + Epsilon).ToList();
            pendingDestroys.RemoveAll(due.Contains);
            foreach (KeyValuePair<Object, double> entry in due)
            {
                DestroyNow(entry.Key);
            }
            objects.RemoveAll(o => o.destroyed);
            SceneManagement.SceneManager.LoadPending();
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.destroyed = true;
                c.owner.components.Remove(c);
            }
        }

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                DestroyNow(go);
            }
            objects.Clear();
            pendingDestroys.Clear();
            coroutines.Clear();
            invokes.Clear();
            heldBack.Clear();
            holdAwake = false;
            time = 0;
            frameCount = 0;
            Time.timeScale = 1f;
            Input.Clear();
            Resources.Clear();
            Physics2D.Reset();
            SceneManagement.SceneManager.Reset();
            // Random is reseeded with 1 on every reset, so runs repeat exactly, whereas Unity
            // starts from a varying seed.
            Random.source = new System.Random(1);
            GUI.color = Color.white;
            GUI.depth = 0;
        }
    }
}
