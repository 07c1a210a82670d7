// Stand-in of Unity's engine for running the game's scripts here: the animator as recorded state.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public List<string> Triggers = new List<string>();
        public string CurrentState;
        internal float normalizedTime;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, List<StateMachineBehaviour>> behaviours = new Dictionary<string, List<StateMachineBehaviour>>();

        public void AddBehaviour(string state, StateMachineBehaviour behaviour)
        {
            if (!behaviours.ContainsKey(state))
                behaviours[state] = new List<StateMachineBehaviour>();
            behaviours[state].Add(behaviour);
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            if (CurrentState != null && behaviours.ContainsKey(CurrentState))
            {
                foreach (var b in behaviours[CurrentState].ToArray())
                    b.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0);
            }
            CurrentState = stateName;
            this.normalizedTime = normalizedTime;
            if (behaviours.ContainsKey(stateName))
            {
                foreach (var b in behaviours[stateName].ToArray())
                    b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
            }
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }

        public void SetTrigger(string name)
        {
            Triggers.Add(name);
            if (behaviours.ContainsKey(name))
                Play(name, 0, 0f);
            else
            {
                CurrentState = name;
                normalizedTime = 0f;
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { normalizedTime = normalizedTime };
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
