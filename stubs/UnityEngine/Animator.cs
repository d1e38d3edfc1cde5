// Stand-in for the Unity engine (UnityEngine): Animator as a small state machine ("attack" and "skill" return to "idle").
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string stateName;

        internal AnimatorStateInfo(string stateName)
        {
            this.stateName = stateName;
        }

        public bool IsName(string name) => stateName == name;
    }

    public class Animator : Behaviour
    {
        // States that play once and then go back to "idle", with their clip lengths in seconds (scaled time).
        private static readonly Dictionary<string, float> OneShotStates = new Dictionary<string, float>
        {
            ["attack"] = 0.3f,
            ["skill"] = 0.6f,
        };

        private string state = "idle";
        private float timeInState;

        // Playing the state that is already on does not restart it.
        public void Play(string stateName)
        {
            if (stateName == state) return;
            state = stateName;
            timeInState = 0f;
        }

        // Parameters drive no transitions here: the value is not kept.
        public void SetFloat(string name, float value) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);

        // Advanced by Engine.Step while the object is active and the animator enabled.
        internal void Tick(float deltaTime)
        {
            timeInState += deltaTime;
            if (OneShotStates.TryGetValue(state, out float length) && timeInState >= length - 1e-6f)
            {
                state = "idle";
                timeInState = 0f;
            }
        }
    }
}
