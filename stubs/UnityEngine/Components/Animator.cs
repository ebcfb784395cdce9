// Stand-in for UnityEngine's Animator, AnimatorStateInfo, RuntimeAnimatorController and StateMachineBehaviour (no Unity here): states by name and parameters, time advancing on the virtual clock, no clips.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal = 0,
        AnimatePhysics = 1,
        UnscaledTime = 2
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        internal float time;

        /// <summary>Clips are absent, so every state lasts one second: normalizedTime is the seconds since the state began.</summary>
        public float normalizedTime { get { return time; } }

        public bool IsName(string name)
        {
            if (stateName == null || name == null) return false;
            return stateName == name || stateName.EndsWith("." + name) || name.EndsWith("." + stateName);
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public AnimatorUpdateMode updateMode = AnimatorUpdateMode.Normal;
        public RuntimeAnimatorController runtimeAnimatorController;

        readonly Dictionary<int, string> layerState = new Dictionary<int, string>();
        readonly Dictionary<int, float> layerTime = new Dictionary<int, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void Play(string stateName) { Play(stateName, 0, 0f); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (layer < 0) layer = 0;
            layerState[layer] = stateName;
            layerTime[layer] = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            string s;
            float t;
            if (layerState.TryGetValue(layerIndex, out s)) info.stateName = s;
            if (layerTime.TryGetValue(layerIndex, out t)) info.time = t;
            return info;
        }

        public void SetBool(string name, bool value) { bools[name] = value; }

        void Update()
        {
            float dt = (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
            foreach (int layer in new List<int>(layerTime.Keys)) layerTime[layer] += dt;
        }
    }
}
