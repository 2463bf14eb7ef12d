// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour with coroutines and invokes.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public new string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>() where T : class
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            return owner.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            return owner.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            // Turning a script off never sends OnDisable in this stub, unlike Unity, which calls
            // OnDisable when a Behaviour is disabled.
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (value && this is MonoBehaviour script && script.awoken && owner.activeInHierarchy)
                {
                    Engine.Send(script, "OnEnable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation(this, methodName, Engine.time + time, -1));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation(this, methodName, Engine.time + time, repeatRate));
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator _routine;
        internal double resumeAt;
        internal int lastFrame = -1;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            _routine = routine;
        }

        // Runs the routine to its next yield; a WaitForSeconds yield sets the scaled time to resume.
        internal void Step()
        {
            lastFrame = Engine.frameCount;
            bool more;
            try
            {
                more = _routine.MoveNext();
            }
            catch (System.Exception e)
            {
                Engine.LogException(e);
                more = false;
            }
            if (!more)
            {
                done = true;
                return;
            }
            WaitForSeconds wait = _routine.Current as WaitForSeconds;
            // Any other yield, including a nested Coroutine, resumes on the next frame here,
            // whereas Unity waits for a yielded Coroutine to finish.
            resumeAt = wait != null ? Engine.time + wait.seconds : Engine.time;
        }
    }
}
