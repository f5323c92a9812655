// Stand-in for the Unity engine: the animator with its parameters, and the part an animator controller
// asset would hold: named states with their behaviours and animation events, and transitions.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
    }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        class State
        {
            public string name;
            public string[] events;
            public StateMachineBehaviour[] behaviours;
        }

        Dictionary<string, float> parameters = new Dictionary<string, float>();
        Dictionary<string, System.Type> types = new Dictionary<string, System.Type>();
        List<State> states = new List<State>();
        List<(string from, string to, System.Func<Animator, bool> when, string trigger)> transitions = new List<(string, string, System.Func<Animator, bool>, string)>();
        State current;

        public string stateName => current?.name;
        public float stateTime { get; private set; }

        public void SetTrigger(string name) => Set(name, typeof(bool), 1);
        public void SetBool(string name, bool value) => Set(name, typeof(bool), value ? 1 : 0);
        public void SetInteger(string name, int value) => Set(name, typeof(int), value);
        public void SetFloat(string name, float value) => Set(name, typeof(float), value);
        public bool GetBool(string name) => GetFloat(name) != 0;
        public int GetInteger(string name) => (int)GetFloat(name);
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? v : 0;

        void Set(string name, System.Type type, float value)
        {
            if (types.TryGetValue(name, out var declared) && declared != type)
            {
                Debug.Log("Animator " + name + " is " + declared.Name + ", not " + type.Name + ": left unchanged");
                return;
            }
            parameters[name] = value;
        }

        // A parameter the controller declares with its type; a setter of another type leaves it unchanged.
        public void AddParameter(string name, System.Type type) => types[name] = type;

        public void Play(string stateName) => Enter(states.First(s => s.name == stateName));

        // A state; events are method names called on the object's scripts when it is entered. The first state is the entry.
        public void AddState(string name, string events, params StateMachineBehaviour[] behaviours) =>
            states.Add(new State { name = name, events = events.Split(',', System.StringSplitOptions.RemoveEmptyEntries), behaviours = behaviours });

        // From a state (null: from any other state) when the trigger is set, if any, and the condition holds, if any;
        // the trigger is reset when the transition fires.
        public void AddTransition(string from, string to, System.Func<Animator, bool> when, string trigger = null) => transitions.Add((from, to, when, trigger));

        internal override void Copied()
        {
            parameters = new Dictionary<string, float>(parameters);
            current = null;
        }

        internal void Tick()
        {
            if (current == null)
            {
                if (states.Count == 0) return;
                Enter(states[0]);
            }
            else
            {
                foreach (var t in transitions)
                {
                    if ((t.from == null ? t.to != current.name : t.from == current.name) && (t.trigger == null || GetBool(t.trigger)) && (t.when == null || t.when(this)))
                    {
                        if (t.trigger != null) parameters[t.trigger] = 0;
                        Enter(states.First(s => s.name == t.to));
                        break;
                    }
                }
            }
            foreach (var b in current.behaviours) b.OnStateUpdate(this, default, 0);
            stateTime += Time.deltaTime;
        }

        void Enter(State state)
        {
            if (current != null)
            {
                foreach (var b in current.behaviours) b.OnStateExit(this, default, 0);
            }
            current = state;
            stateTime = 0;
            foreach (var b in state.behaviours) b.OnStateEnter(this, default, 0);
            foreach (var e in state.events) World.Send(gameObject, e);
        }
    }
}
