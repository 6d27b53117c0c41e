// Stand-in for the Unity engine: the Animator keeps its parameters and its current state (by name, with the time spent
// in it) as state; no animation is played and no pose is set.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }

        public AnimatorControllerParameterType type { get; set; }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
    }

    // The controller asset: its clips, its parameters and its state machine behaviours, as whoever builds it lists them.
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = Array.Empty<AnimationClip>();

        public AnimatorControllerParameter[] parameters { get; set; } = Array.Empty<AnimatorControllerParameter>();

        public StateMachineBehaviour[] behaviours { get; set; } = Array.Empty<StateMachineBehaviour>();
    }

    // The legacy animation component: plays its clip as state, with the time spent in it; no pose is set.
    public class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }

        public bool isPlaying { get; private set; }

        public float time { get; private set; }

        static readonly Registry<Animation> animations = new Registry<Animation>();

        static Animation()
        {
            EngineLoop.FrameEnded += () =>
            {
                foreach (var a in animations.Live(a => a.isActiveAndEnabled && a.isPlaying))
                    if ((a.time += Time.deltaTime) >= (a.clip?.length ?? 0f)) a.isPlaying = false;
            };
        }

        public Animation() { animations.Add(this); }

        public bool Play()
        {
            if (clip == null) return false;
            isPlaying = true;
            time = 0f;
            return true;
        }

        public void Stop() { isPlaying = false; time = 0f; }

        public void Rewind() { time = 0f; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

        // Each frame the animator spends in a state, after its time has moved.
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        internal int shortNameHash, fullPathHash, tagHash;

        public float length { get; internal set; }

        public float normalizedTime { get; internal set; }

        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash == shortNameHash || hash == fullPathHash;
        }

        public bool IsTag(string tag) { return Animator.StringToHash(tag) == tagHash; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }

        public float weight { get; internal set; }
    }

    public class Animator : Behaviour
    {
        static readonly Registry<Animator> animators = new Registry<Animator>();

        readonly Dictionary<int, (string name, AnimatorControllerParameterType type, object value)> values = new Dictionary<int, (string, AnimatorControllerParameterType, object)>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        readonly Dictionary<int, string> stateNames = new Dictionary<int, string>();
        RuntimeAnimatorController controller;
        int state;
        float stateTime;

        public float speed { get; set; } = 1f;

        static Animator() { EngineLoop.FrameEnded += () => { foreach (var a in animators.Live(a => a.isActiveAndEnabled)) a.Update(Time.deltaTime); }; }

        public Animator() { animators.Add(this); }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set { controller = value; Rebind(); }
        }

        /// <summary>
        /// This is an FNV-1a hash. Ids baked in from Unity, whose hashes are made another way, will
        /// not match ids made here.
        /// </summary>
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name ?? "") hash = (hash ^ c) * 16777619;
            return (int)hash;
        }

        int Hash(string name)
        {
            int hash = StringToHash(name);
            stateNames[hash] = name;
            return hash;
        }

        public AnimatorControllerParameter[] parameters
        {
            get
            {
                var all = (controller?.parameters ?? Array.Empty<AnimatorControllerParameter>()).ToList();
                foreach (var v in values.Values)
                    if (!all.Any(p => p.name == v.name)) all.Add(new AnimatorControllerParameter { name = v.name, type = v.type });
                return all.ToArray();
            }
        }

        T Get<T>(int id) { return values.TryGetValue(id, out var v) && v.value is T t ? t : default; }

        /// <summary>
        /// Any id or name becomes a parameter on its first Set, even if the controller declares
        /// none of that name, and the parameters list then shows it. Unity instead warns about an
        /// unknown parameter and stores nothing.
        /// </summary>
        void Set(int id, AnimatorControllerParameterType type, object value)
        {
            string name = values.TryGetValue(id, out var old) ? old.name : stateNames.TryGetValue(id, out var n) ? n : id.ToString();
            values[id] = (name, type, value);
        }

        void Set(string name, AnimatorControllerParameterType type, object value) { Set(Hash(name), type, value); }

        public void SetBool(string name, bool value) { Set(name, AnimatorControllerParameterType.Bool, value); }

        public void SetBool(int id, bool value) { Set(id, AnimatorControllerParameterType.Bool, value); }

        public bool GetBool(string name) { return Get<bool>(Hash(name)); }

        public bool GetBool(int id) { return Get<bool>(id); }

        public void SetInteger(string name, int value) { Set(name, AnimatorControllerParameterType.Int, value); }

        public void SetInteger(int id, int value) { Set(id, AnimatorControllerParameterType.Int, value); }

        public int GetInteger(string name) { return Get<int>(Hash(name)); }

        public int GetInteger(int id) { return Get<int>(id); }

        public void SetFloat(string name, float value) { Set(name, AnimatorControllerParameterType.Float, value); }

        public void SetFloat(int id, float value) { Set(id, AnimatorControllerParameterType.Float, value); }

        public float GetFloat(string name) { return Get<float>(Hash(name)); }

        // No transition takes a trigger here: it stays set until reset.
        public void SetTrigger(string name) { Set(name, AnimatorControllerParameterType.Trigger, true); }

        public void SetTrigger(int id) { Set(id, AnimatorControllerParameterType.Trigger, true); }

        public void ResetTrigger(string name) { Set(name, AnimatorControllerParameterType.Trigger, false); }

        public void ResetTrigger(int id) { Set(id, AnimatorControllerParameterType.Trigger, false); }

        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }

        public void Play(string stateName) { Play(Hash(stateName), -1, float.NegativeInfinity); }

        public void Play(string stateName, int layer) { Play(Hash(stateName), layer, float.NegativeInfinity); }

        public void Play(string stateName, int layer, float normalizedTime) { Play(Hash(stateName), layer, normalizedTime); }

        public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }

        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            // Several things differ from Unity here. The layer argument is ignored. Any hash is
            // accepted as a state. The switch and its exit and enter callbacks happen at once, not
            // on the next update. The default negative-infinity time restarts a state that is
            // already playing.
            float start = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * StateLength(stateNameHash);
            if (stateNameHash == state) { stateTime = start; return; }
            Behaviours(b => b.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0));
            state = stateNameHash;
            stateTime = start;
            Behaviours(b => b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0));
        }

        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = 0f)
        {
            int hash = Hash(stateName);
            Play(hash, layer, fixedTime / StateLength(hash));
        }

        /// <summary>
        /// Every behaviour on the controller gets every state's callbacks, whereas Unity calls only
        /// the behaviours attached to that state.
        /// </summary>
        void Behaviours(Action<StateMachineBehaviour> call)
        {
            foreach (var b in controller?.behaviours ?? Array.Empty<StateMachineBehaviour>()) call(b);
        }

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            return (controller?.behaviours ?? Array.Empty<StateMachineBehaviour>()).OfType<T>().FirstOrDefault();
        }

        AnimationClip StateClip(int hash)
        {
            string name = stateNames.TryGetValue(hash, out var n) ? n : null;
            return controller?.animationClips.FirstOrDefault(c => c != null && c.name == name);
        }

        // A state without a clip of its name lasts a second.
        float StateLength(int hash) { return StateClip(hash)?.length ?? 1f; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = StateLength(state);
            return new AnimatorStateInfo
            {
                shortNameHash = state, fullPathHash = stateNames.TryGetValue(state, out var n) ? StringToHash("Base Layer." + n) : state,
                length = length, normalizedTime = length > 0f ? stateTime / length : 1f
            };
        }

        // There are no transitions here, so there is never a next state.
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return default; }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            var clip = StateClip(state);
            return clip == null ? Array.Empty<AnimatorClipInfo>() : new[] { new AnimatorClipInfo { clip = clip, weight = 1f } };
        }

        public void Update(float deltaTime)
        {
            stateTime += deltaTime * speed;
            if (state != 0) Behaviours(b => b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0));
        }

        public void StopPlayback() { }

        // Back to the defaults: parameters cleared and the state left.
        public void Rebind()
        {
            values.Clear();
            state = 0;
            stateTime = 0f;
        }
    }
}
