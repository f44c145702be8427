// Stand-in for the Unity engine (UnityEngine): Animator (parameters, a host-built state machine running StateMachineBehaviours).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    // Host-built controller: states (the first is the default) with transitions taken on a trigger, on a bool
    // parameter's value, or (no condition) once the state's length has played.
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
        public bool loop;
        public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public readonly List<AnimatorTransition> transitions = new List<AnimatorTransition>();
        public AnimatorTransition AddTransition(AnimatorState to, string parameter = null, bool value = true)
        {
            var t = new AnimatorTransition { destination = to, parameter = parameter, value = value };
            transitions.Add(t);
            return t;
        }
    }

    public sealed class AnimatorTransition
    {
        public AnimatorState destination;
        public string parameter;   // a trigger or bool parameter; null: leave when the state has played through
        public bool value = true;
    }

    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour, Host.ITicker
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        readonly Dictionary<int, object> m_Params = new Dictionary<int, object>();
        readonly HashSet<int> m_Triggers = new HashSet<int>();
        AnimatorState m_State;
        float m_StateTime;
        public float speed = 1;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => m_Controller;
            set { m_Controller = value; m_State = null; if (isActiveAndEnabled) EnterDefault(); }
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

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) { m_Triggers.Add(id); m_Params[id] = true; }
        public void SetBool(int id, bool value) => m_Params[id] = value;

        internal override void OnEngineEnable() { Host.s_Tickers.Add(this); if (m_State == null) EnterDefault(); }
        internal override void OnEngineDisable() { Host.s_Tickers.Remove(this); m_State = null; m_Triggers.Clear(); }

        void EnterDefault() { if (m_Controller != null && m_Controller.states.Count > 0) Enter(m_Controller.states[0], 0); }

        void Enter(AnimatorState next, float time)
        {
            var prev = m_State;
            if (prev != null) foreach (var b in prev.behaviours.ToArray()) b.OnStateExit(this, default, 0);
            if (!isActiveAndEnabled && prev != null) return;
            m_State = next; m_StateTime = time;
            foreach (var b in next.behaviours.ToArray()) b.OnStateEnter(this, default, 0);
        }

        void Host.ITicker.Tick() => Tick(Time.deltaTime);
        internal void Tick(float dt)
        {
            if (m_State == null || !isActiveAndEnabled) return;
            m_StateTime += dt * speed;
            foreach (var b in m_State.behaviours.ToArray()) b.OnStateUpdate(this, default, 0);
            if (m_State == null || !isActiveAndEnabled) return;
            foreach (var t in m_State.transitions)
            {
                bool go;
                if (t.parameter == null) go = m_StateTime >= m_State.length;
                else
                {
                    int id = StringToHash(t.parameter);
                    if (m_Triggers.Contains(id)) { go = true; m_Triggers.Remove(id); m_Params.Remove(id); }
                    else go = m_Params.TryGetValue(id, out var v) && v is bool b && b == t.value;
                }
                if (go) { Enter(t.destination, 0); return; }
            }
            if (m_State.loop && m_StateTime >= m_State.length && m_State.length > 0) m_StateTime %= m_State.length;
        }
    }
}
