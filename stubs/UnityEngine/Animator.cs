// Stand-in for the Unity engine: the animator controller asset is not rebuilt. An Animator holds a
// comma list of states: the first is the default, "Name:Param" is entered while bool parameter
// Param is true (the first such state in the list wins) and left for the default when Param turns
// false. Every state lasts `length` seconds. "Name>Child" (or "Name:Param>Child") switches the
// child object named Child on while the state plays and off otherwise, as a clip's activation
// curve does.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        public string states = "Idle";
        public float length = 1f;

        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        string _state;
        float _timeInState;

        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
        }

        // No state here is chosen by a float parameter, so the value is not kept.
        public void SetFloat(string name, float value)
        {
        }

        public void Play(string stateName)
        {
            Play(stateName, 0, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            _state = stateName;
            _timeInState = normalizedTime * length;
            foreach (string entry in states.Split(','))
            {
                string[] parts = entry.Split('>');
                if (parts.Length < 2)
                {
                    continue;
                }
                foreach (Transform child in transform)
                {
                    if (child.name == parts[1].Trim())
                    {
                        child.gameObject.SetActive(parts[0].Split(':')[0].Trim() == stateName);
                    }
                }
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(State, _timeInState / length);
        }

        string State
        {
            get { return _state ?? (_state = DefaultState); }
        }

        string DefaultState
        {
            get { return states.Split(',')[0].Split(':', '>')[0].Trim(); }
        }

        // Called once a frame: follows the bool-bound states, else advances time in the state.
        internal void Advance()
        {
            string bound = null;
            string current = State;
            bool currentIsBound = false;
            foreach (string entry in states.Split(','))
            {
                string[] parts = entry.Split('>')[0].Split(':');
                if (parts.Length < 2)
                {
                    continue;
                }
                string name = parts[0].Trim();
                bool on = _bools.TryGetValue(parts[1].Trim(), out bool value) && value;
                if (bound == null && on)
                {
                    bound = name;
                }
                if (name == current)
                {
                    currentIsBound = true;
                }
            }
            string next = bound ?? (currentIsBound ? DefaultState : current);
            if (next != current)
            {
                Play(next);
            }
            else
            {
                _timeInState += Time.deltaTime;
            }
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string _name;

        internal AnimatorStateInfo(string name, float normalizedTime)
        {
            _name = name;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; }

        public bool IsName(string name)
        {
            return _name == name;
        }
    }
}
