// Stand-in for the engine's Animator: parameters, layers and states that the host defines.
// No clips play; the host fires the animation events that clips would.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly List<float> weights = new List<float> { 1 };
        readonly List<string> states = new List<string> { "" };

        /// <summary>Host side: the layer names, base layer first.</summary>
        public List<string> layers = new List<string> { "Base Layer" };
        /// <summary>Host side: the state a trigger moves layer 0 into.</summary>
        public Dictionary<string, string> transitions = new Dictionary<string, string>();
        /// <summary>Host side: the triggers set so far, by name.</summary>
        public readonly List<string> firedTriggers = new List<string>();

        public static int StringToHash(string name)
        {
            int hash = 0;
            foreach (char c in name) hash = unchecked(hash * 31 + c);
            names[hash] = name;
            return hash;
        }

        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => bools.TryGetValue(id, out bool v) && v;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        /// <summary>
        /// Setting any id here stores it as a new parameter. Unity sets only parameters defined in
        /// the controller and warns otherwise.
        /// </summary>
        public void SetBool(int id, bool value) => bools[id] = value;

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id)
        {
            string name = names[id];
            firedTriggers.Add(name);
            if (transitions.TryGetValue(name, out string state)) Play(state, 0, 0);
        }

        public int layerCount => layers.Count;
        public int GetLayerIndex(string layerName) => layers.IndexOf(layerName);
        public float GetLayerWeight(int layerIndex) => Grow(layerIndex) ? weights[layerIndex] : 0;
        public void SetLayerWeight(int layerIndex, float weight) { if (Grow(layerIndex)) weights[layerIndex] = weight; }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0)
        {
            // Layer -1 plays on layer 0 in this stub, while Unity then plays the first state with
            // that name on any layer.
            if (Grow(System.Math.Max(layer, 0))) states[System.Math.Max(layer, 0)] = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { state = Grow(layerIndex) ? states[layerIndex] : "" };

        bool Grow(int index)
        {
            if (index < 0 || index >= layers.Count) { Debug.LogError("Invalid Layer Index '" + index + "' on " + name); return false; }
            while (weights.Count < layers.Count) weights.Add(0);
            while (states.Count < layers.Count) states.Add("");
            return true;
        }
    }
}
