// Stand-in for the Unity engine: audio, animation, particles, lines and sprites keep their state only; no
// sound is played and nothing is drawn. An Animator state runs from 0 to 1 over one second of game time,
// and a particle system is alive for one second after Play.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool loop;
        public float pitch = 1f;
        public float time;
        bool _playing;
        bool _paused;

        public bool isPlaying { get { return _playing && !_paused; } }

        public void Play()
        {
            _playing = true;
            _paused = false;
        }

        public void Pause()
        {
            _paused = true;
        }

        public void UnPause()
        {
            _paused = false;
        }

        /// <summary>
        /// The body is empty here, so no sound is played and the call leaves no trace; Unity plays
        /// the clip once on this source without replacing its clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class Animator : Behaviour
    {
        float _start;

        public void Play(string stateName)
        {
            _start = Time.time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(Time.time - _start);
        }
    }

    public struct AnimatorStateInfo
    {
        public AnimatorStateInfo(float normalizedTime)
        {
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; private set; }
    }

    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        bool _playing;
        float _start;

        public bool isPlaying { get { return _playing; } }

        void Awake()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        public void Play()
        {
            _playing = true;
            _start = Time.time;
        }

        public void Stop()
        {
            _playing = false;
        }

        public bool IsAlive()
        {
            return _playing && Time.time - _start < 1f;
        }
    }

    public class LineRenderer : Component
    {
        Vector3[] _positions = new Vector3[0];

        public int positionCount
        {
            get { return _positions.Length; }
            set { Array.Resize(ref _positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            _positions[index] = position;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> _values = new Dictionary<string, float>();

        /// <summary>
        /// Any name is stored and true is always returned here, whereas Unity returns false when
        /// the mixer exposes no parameter of that name.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            _values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return _values.TryGetValue(name, out value);
        }
    }
}
