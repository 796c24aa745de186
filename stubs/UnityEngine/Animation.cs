// Stand-in for Unity's Animator, Animation, AudioSource/AudioListener and ParticleSystem
// (Unity 4.6), plain: the Animator keeps its parameters and the state Play() put it in (there is
// no controller asset); Animation plays named clips; sounds and particles play for their length.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public struct AnimatorStateInfo {
        internal string m_Name;
        public bool IsName(string name) { return name == m_Name || name == "Base Layer." + m_Name; }
    }


    public class Animator : Behaviour {
        Dictionary<string, object> m_Params = new Dictionary<string, object>();
        string m_State = "";

        T Get<T>(string name) { object v; return m_Params.TryGetValue(name, out v) && v is T ? (T)v : default(T); }
        /// <summary>
        /// The trigger stays true until ResetTrigger; in Unity a transition that uses a trigger
        /// also consumes it.
        /// </summary>
        public void SetTrigger(string name) { m_Params[name] = true; }
        public void ResetTrigger(string name) { m_Params[name] = false; }
        public void SetBool(string name, bool value) { m_Params[name] = value; }
        public bool GetBool(string name) { return Get<bool>(name); }
        public void SetInteger(string name, int value) { m_Params[name] = value; }
        public void Play(string stateName) {
            m_State = stateName.StartsWith("Base Layer.") ? stateName.Substring(11) : stateName;
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
            return new AnimatorStateInfo { m_Name = m_State };
        }
        /// <summary>
        /// Always false in this stub; Unity's Animator reports true while a transition between
        /// states runs.
        /// </summary>
        public bool IsInTransition(int layerIndex) { return false; }
    }

    public class AnimationClip : Object {
        public float length = 1f;
        public WrapMode wrapMode;
    }
    public class AnimationState {
        public string name;
        public AnimationClip clip;
        public float time;
        public bool enabled;
        public WrapMode wrapMode;
        public float length { get { return clip != null ? clip.length : 0f; } }
    }
    public class Animation : Behaviour, IEnumerable {
        List<AnimationState> m_States = new List<AnimationState>();
        AnimationState m_Playing;
        float m_Started;
        public AnimationClip clip;
        public WrapMode wrapMode;

        public void AddClip(AnimationClip clip, string newName) {
            m_States.Add(new AnimationState { name = newName, clip = clip });
            if (this.clip == null) this.clip = clip;
        }
        public AnimationState this[string name] { get { return m_States.Find(s => s.name == name); } }
        public IEnumerator GetEnumerator() { return m_States.GetEnumerator(); }
        public bool Play() { return clip != null && Play(m_States.Find(s => s.clip == clip).name); }
        public bool Play(string animation) {
            AnimationState s = this[animation];
            if (s == null) return false;
            if (m_Playing != null) m_Playing.enabled = false;
            m_Playing = s; s.enabled = true; s.time = 0f;
            m_Started = Time.time;
            return true;
        }
        public void Stop() { if (m_Playing != null) m_Playing.enabled = false; m_Playing = null; }
        public bool IsPlaying(string name) { return isPlaying && m_Playing.name == name; }
        public bool isPlaying {
            get {
                if (m_Playing == null) return false;
                WrapMode mode = m_Playing.wrapMode != WrapMode.Default ? m_Playing.wrapMode : wrapMode;
                return mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever || Time.time - m_Started < m_Playing.length;
            }
        }
    }

    public class AudioClip : Object {
        public float length = 1f;
    }
    public class AudioSource : Behaviour {
        float m_Started = float.NegativeInfinity;
        bool m_Playing;
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, playOnAwake = true;
        internal override void OnEngineAwake() { if (playOnAwake && clip != null && !m_Playing) Play(); }
        public void Play() { m_Playing = true; m_Started = Time.time; }
        public void Stop() { m_Playing = false; }
        public bool isPlaying {
            get { return m_Playing && clip != null && enabled && gameObject.activeInHierarchy && (loop || Time.time - m_Started < clip.length); }
        }
        /// <summary>
        /// Not wrapped, so with loop set this grows past clip.length; Unity's AudioSource.time
        /// stays within the clip.
        /// </summary>
        public float time { get { return m_Playing ? Time.time - m_Started : 0f; } }
    }
    public class AudioListener : Behaviour {
        public static bool pause;
        public static float volume = 1f;
    }

    public class ParticleSystem : Component {
        float m_Started = float.NegativeInfinity;
        bool m_Playing;
        public float duration = 1f, startLifetime = 1f;
        public bool loop, playOnAwake = true;
        internal override void OnEngineAwake() { if (playOnAwake && !isPlaying) Play(); }
        public void Play() { Play(true); }
        public void Play(bool withChildren) {
            m_Playing = true; m_Started = Time.time;
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Play(false);
        }
        public void Stop() { m_Playing = false; }
        /// <summary>
        /// withChildren is ignored here; in Unity, true also stops the child particle systems.
        /// </summary>
        public void Stop(bool withChildren) { Stop(); }
        public void Clear() { }
        public bool isPlaying { get { return m_Playing && (loop || Time.time - m_Started < duration); } }
        public bool IsAlive() { return IsAlive(true); }
        /// <summary>
        /// withChildren is ignored, and Stop makes this false at once; in Unity, particles already
        /// emitted keep IsAlive true until they die.
        /// </summary>
        public bool IsAlive(bool withChildren) { return m_Playing && (loop || Time.time - m_Started < duration + startLifetime); }
    }
}
