// Stand-in for UnityEngine's Animator and legacy Animation: no clips are sampled; a state or a play lasts a short fixed time.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PlayMode
    {
        StopAll
    }

    public class RuntimeAnimatorController : Object
    {
        // Resources makes a blank one for each placeholder asset.
        protected RuntimeAnimatorController()
        {
        }
    }

    public sealed class AnimationClip : Object
    {
    }

    public sealed class AnimationState
    {
        public float normalizedTime { get; set; }
        public float speed { get; set; } = 1f;
    }

    public sealed class Animation : Behaviour
    {
        // How long a play, an animator state, a particle burst or a one-shot sound lasts, in seconds of game time.
        internal const float PlayTime = 0.5f;

        private readonly List<string> clips = new List<string>();
        private readonly List<AnimationState> states = new List<AnimationState>();
        private string playingClip;
        private float playEnd;

        public bool isPlaying
        {
            get { return playingClip != null && Time.time < playEnd; }
        }

        public AnimationState this[string name]
        {
            get
            {
                int index = clips.IndexOf(name);
                return index < 0 ? null : states[index];
            }
        }

        // Called by the host in place of the clips a scene would hold; the first clip added is the default one.
        public void AddClip(AnimationClip clip, string newName)
        {
            clips.Add(newName);
            states.Add(new AnimationState());
        }

        public int GetClipCount()
        {
            return clips.Count;
        }

        public bool Play(PlayMode mode)
        {
            if (clips.Count == 0) return false;
            playingClip = clips[0];
            playEnd = Time.time + PlayTime;
            return true;
        }

        public bool IsPlaying(string name)
        {
            return isPlaying && playingClip == name;
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string name;
        private readonly string fullName;

        internal AnimatorStateInfo(string name, string fullName)
        {
            this.name = name;
            this.fullName = fullName;
        }

        public bool IsName(string name)
        {
            return name == this.name || name == fullName;
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private string state;
        private float stateStart;
        private bool stateSeen;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
            if (value) Enter(name);
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            Enter(name);
        }

        // The state is the last trigger or bool set true, also named "<controller>_<parameter>", until PlayTime has passed
        // since it was first looked at (a clip plays once the animator has entered it, however late the code asks).
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (state != null && !stateSeen) { stateSeen = true; stateStart = Time.time; }
            if (state == null || Time.time - stateStart >= Animation.PlayTime) return new AnimatorStateInfo();
            string controller = runtimeAnimatorController != null ? runtimeAnimatorController.name : null;
            return new AnimatorStateInfo(state, controller + "_" + state);
        }

        private void Enter(string name)
        {
            state = name;
            stateSeen = false;
        }
    }

    public class AnimationCurve
    {
        private readonly List<float> times = new List<float>();
        private readonly List<float> values = new List<float>();

        public int AddKey(float time, float value)
        {
            int index = 0;
            while (index < times.Count && times[index] < time) index++;
            times.Insert(index, time);
            values.Insert(index, value);
            return index;
        }
    }

    public class Gradient
    {
        public GradientAlphaKey[] alphaKeys { get; set; }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }
}
