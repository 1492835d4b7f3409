// Part of the Unity engine stand-in: animation (Animator). No clips are played; the Animator keeps its parameters
// so that the host and tests can read what the game asked for.
using System.Collections.Generic;

namespace UnityEngine
{
    // Triggers: a trigger is set by SetTrigger and stays set until ResetTrigger (no state machine consumes it).
    // triggerCounts counts every SetTrigger by name; triggerHistory lists them in order.
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly HashSet<string> setTriggers = new HashSet<string>();
        public readonly Dictionary<string, int> triggerCounts = new Dictionary<string, int>();
        public readonly List<string> triggerHistory = new List<string>();

        public void SetTrigger(string name)
        {
            setTriggers.Add(name);
            triggerCounts[name] = triggerCounts.TryGetValue(name, out var n) ? n + 1 : 1;
            triggerHistory.Add(name);
        }

        public void ResetTrigger(string name) => setTriggers.Remove(name);

        public void SetBool(string name, bool value) => bools[name] = value;
    }
}
