// A stand-in for the Unity engine: an Animator running a controller read from a plain text file:
//   parameters Name Name=true ...            (parameters start false unless =true)
//   state <name> <behaviour type> ...        (the first state is the default)
//   -> <state> <condition> ...               (its transitions in order: Name, !Name, exit=<seconds in the state>)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Carries no data in this stub, while Unity's AnimatorStateInfo reports the state's name hash,
    /// normalized time and length.
    /// </summary>
    public struct AnimatorStateInfo
    {
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class RuntimeAnimatorController : Object
    {
        internal readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        internal readonly List<State> states = new List<State>();

        // The behaviours of every state, for the host to set their fields as Unity's inspector does.
        public IEnumerable<StateMachineBehaviour> behaviours => states.SelectMany(s => s.behaviours);

        public static RuntimeAnimatorController Load(string path)
        {
            var controller = new RuntimeAnimatorController { name = Path.GetFileNameWithoutExtension(path) };
            foreach (string[] words in File.ReadLines(path).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#"))
                .Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
            {
                switch (words[0])
                {
                    case "parameters":
                        foreach (string parameter in words.Skip(1))
                        {
                            controller.parameters[parameter.Split('=')[0]] = parameter.EndsWith("=true");
                        }
                        break;
                    case "state":
                        controller.states.Add(new State { name = words[1], behaviours = words.Skip(2).Select(NewBehaviour).ToList() });
                        break;
                    case "->":
                        controller.states.Last().transitions.Add(new Transition
                        {
                            to = words[1],
                            exitTime = words.Where(w => w.StartsWith("exit=")).Select(w => float.Parse(w.Substring(5))).FirstOrDefault(),
                            conditions = words.Skip(2).Where(w => !w.StartsWith("exit=")).Select(w => (w.TrimStart('!'), !w.StartsWith("!"))).ToList()
                        });
                        break;
                    default:
                        throw new FormatException($"{path}: {string.Join(' ', words)}");
                }
            }
            return controller;
        }

        private static StateMachineBehaviour NewBehaviour(string typeName) =>
            (StateMachineBehaviour)Activator.CreateInstance(AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null) ?? throw new TypeLoadException(typeName));

        internal class State
        {
            public string name;
            public List<StateMachineBehaviour> behaviours;
            public List<Transition> transitions = new List<Transition>();
        }

        internal class Transition
        {
            public string to;
            public float exitTime;
            public List<(string parameter, bool value)> conditions;
        }
    }

    public class Animator : Behaviour
    {
        private const float Epsilon = 1e-4f;
        public RuntimeAnimatorController runtimeAnimatorController;
        private Dictionary<string, bool> parameters;
        private Dictionary<RuntimeAnimatorController.State, List<StateMachineBehaviour>> behaviours;
        private RuntimeAnimatorController.State current;
        private float timeInState;

        // The current state's name, for the host to read.
        public string stateName => current?.name;

        /// <summary>
        /// A name the controller does not define is added here as a new parameter, while Unity only
        /// logs a warning and leaves its parameters unchanged.
        /// </summary>
        public void SetBool(string name, bool value) => parameters[name] = value;

        // The first step copies the controller's behaviours and enters the first state. Each step takes the first
        // transition whose conditions all hold, then updates the current state's behaviours.
        internal void Step()
        {
            if (current == null)
            {
                parameters = new Dictionary<string, bool>(runtimeAnimatorController.parameters);
                behaviours = runtimeAnimatorController.states.ToDictionary(s => s, s => s.behaviours.Select(Copy).ToList());
                Enter(runtimeAnimatorController.states[0]);
            }
            else
            {
                timeInState += Time.deltaTime;
            }
            RuntimeAnimatorController.Transition taken = current.transitions.FirstOrDefault(t =>
                timeInState >= t.exitTime - Epsilon && t.conditions.All(c => parameters.GetValueOrDefault(c.parameter) == c.value));
            if (taken != null)
            {
                behaviours[current].ForEach(b => b.OnStateExit(this, new AnimatorStateInfo(), 0));
                // The switch is instant, with the old state's exit and the new state's enter in
                // the same step; Unity blends over a transition duration, and counts exit time as
                // a fraction of the state's length rather than in seconds.
                Enter(runtimeAnimatorController.states.First(s => s.name == taken.to));
            }
            behaviours[current].ForEach(b => b.OnStateUpdate(this, new AnimatorStateInfo(), 0));
        }

        private void Enter(RuntimeAnimatorController.State state)
        {
            current = state;
            timeInState = 0f;
            behaviours[current].ForEach(b => b.OnStateEnter(this, new AnimatorStateInfo(), 0));
        }

        private static StateMachineBehaviour Copy(StateMachineBehaviour original)
        {
            var copy = (StateMachineBehaviour)Activator.CreateInstance(original.GetType());
            Engine.CopyFields(original, copy, new Dictionary<Object, Object>());
            return copy;
        }
    }
}
