// Stand-in for the game engine (not available on these machines): the animator and collider
// components, reduced to what the scripts read from them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string stateName;

        internal AnimatorStateInfo(string stateName, float normalizedTime)
        {
            this.stateName = stateName;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; }

        /// <summary>
        /// Only the bare state name matches in this stub; Unity's IsName also accepts the full
        /// path, with the layer name in front.
        /// </summary>
        public bool IsName(string name) { return name == stateName; }
    }

    /// <summary>A state is entered when its parameter is set to its value; its normalized time
    /// grows with game time spent in it.</summary>
    public class Animator : Behaviour
    {
        [Serializable]
        public class State
        {
            public string name, parameter;
            public int value;
            public float length;
        }

        [SerializeField] private List<State> states = new List<State>();
        private readonly Dictionary<string, int> parameters = new Dictionary<string, int>();
        private State current;
        private double enteredAt;

        public void AddState(string stateName, string parameter, int value, float length)
        {
            states.Add(new State { name = stateName, parameter = parameter, value = value, length = length });
        }

        public void SetBool(string name, bool value) { Set(name, value ? 1 : 0); }

        public void SetInteger(string name, int value) { Set(name, value); }

        void Set(string name, int value)
        {
            parameters.TryGetValue(name, out int old);
            parameters[name] = value;
            State s = states.Find(x => x.parameter == name && x.value == value);
            if (s != null && (old != value || s != current))
            {
                current = s;
                enteredAt = World.time;
            }
        }

        /// <summary>
        /// layerIndex is ignored in this stub, unlike Unity, where it picks which animator layer's
        /// current state is reported.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (current == null) return new AnimatorStateInfo(null, 0);
            return new AnimatorStateInfo(current.name, (float)((World.time - enteredAt) / current.length));
        }
    }

    public class Collider : Behaviour
    {
        internal virtual float Reach { get { return 0; } }

        internal bool Touches(Collider other)
        {
            return Vector3.Distance(transform.position, other.transform.position) <= Reach + other.Reach;
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] private float m_Radius = 0.5f;

        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal override float Reach { get { return m_Radius * transform.lossyScale; } }
    }
}
