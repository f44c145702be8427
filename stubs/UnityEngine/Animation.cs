// Stand-in for the Unity engine (UnityEngine): Animator (parameters, a host-built state machine running StateMachineBehaviours).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    // Host-built controller: states (the first is the default) with transitions taken once the state's length
    // has played.
    public class RuntimeAnimatorController : Object
    {
        public readonly List<AnimatorState> states = new List<AnimatorState>();
        public AnimatorState AddState(string stateName, float length = 1f, params StateMachineBehaviour[] behaviours)
        {
            var s = new AnimatorState { length = length };
            s.behaviours.AddRange(behaviours);
            states.Add(s);
            return s;
        }
    }

    public sealed class AnimatorState
    {
        public float length = 1f;
        public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public readonly List<AnimatorTransition> transitions = new List<AnimatorTransition>();
        public AnimatorTransition AddTransition(AnimatorState to)
        {
            var t = new AnimatorTransition { destination = to };
            transitions.Add(t);
            return t;
        }
    }

    public sealed class AnimatorTransition
    {
        public AnimatorState destination;
    }

    /// <summary>
    /// Carries no data, so every StateMachineBehaviour callback here gets an empty state info and
    /// layer 0, where Unity passes the playing state's info and its layer index.
    /// </summary>
    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    // Parameters are taken and dropped: no transition asks for one.
    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        AnimatorState m_State;
        float m_StateTime;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => m_Controller;
            set { m_Controller = value; m_State = null; if (Host.s_Animators.Contains(this)) EnterDefault(); }
        }

        // Unity's hash: CRC-32 of the name.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return unchecked((int)~crc);
        }

        public void SetTrigger(string name) { }
        public void SetTrigger(int id) { }
        public void SetBool(int id, bool value) { }

        internal override void OnEngineEnable() { Host.s_Animators.Add(this); if (m_State == null) EnterDefault(); }
        internal override void OnEngineDisable() { Host.s_Animators.Remove(this); m_State = null; }

        void EnterDefault() { if (m_Controller != null && m_Controller.states.Count > 0) Enter(m_Controller.states[0]); }

        void Enter(AnimatorState next)
        {
            var prev = m_State;
            if (prev != null) foreach (var b in prev.behaviours.ToArray()) b.OnStateExit(this, default, 0);
            if (!isActiveAndEnabled && prev != null) return;
            m_State = next; m_StateTime = 0;
            foreach (var b in next.behaviours.ToArray()) b.OnStateEnter(this, default, 0);
        }

        internal void Tick()
        {
            if (m_State == null || !isActiveAndEnabled) return;
            m_StateTime += Time.deltaTime;
            foreach (var b in m_State.behaviours.ToArray()) b.OnStateUpdate(this, default, 0);
            if (m_State == null || !isActiveAndEnabled) return;
            // Only the first transition is ever taken, at once and with no blend, where Unity
            // checks each transition's conditions and can blend over a transition duration.
            if (m_State.transitions.Count > 0 && m_StateTime >= m_State.length) Enter(m_State.transitions[0].destination);
        }
    }
}
