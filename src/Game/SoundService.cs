/*
 * Plays sounds by type from a serialized list of clips on two AudioSources. The volume setters
 * clamp to 0..1 and then recompute the levels of both sources. Muting is kept apart from volume,
 * so turning sound off and on again keeps the chosen levels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Music loops on one source and effects play once on the other; each plays at the master
    /// volume times its own.
    /// </summary>
    public sealed class SoundService : MonoBehaviour, ISoundService
    {
        [SerializeField] private AudioSource _musicSource;
        [SerializeField] private AudioSource _effectSource;
        [SerializeField] private List<SoundClip> _clips;

        [Serializable]
        public sealed class SoundClip
        {
            public SoundType Type;
            public AudioClip Clip;
        }

        /// <summary>
        /// The levels start at 1, but the sources keep their inspector volume until a setter first
        /// calls ApplyVolumes.
        /// </summary>
        public float AllVolume { get; private set; } = 1f;

        public float MusicVolume { get; private set; } = 1f;

        public float EffectVolume { get; private set; } = 1f;

        public bool IsSoundEnabled { get; private set; } = true;

        /// <summary>
        /// This is only a flag: SetInit turns it on, and nothing in this class turns it off.
        /// </summary>
        public bool InitializeStartPanel { get; private set; }

        public void ChangeAllVolume(float volume)
        {
            AllVolume = Mathf.Clamp01(volume);
            ApplyVolumes();
        }

        public void ChangeMusicVolume(float volume)
        {
            MusicVolume = Mathf.Clamp01(volume);
            ApplyVolumes();
        }

        public void ChangeEffectVolume(float volume)
        {
            EffectVolume = Mathf.Clamp01(volume);
            ApplyVolumes();
        }

        public void SetEnabled(bool enabled)
        {
            IsSoundEnabled = enabled;
            _musicSource.mute = !enabled;
            _effectSource.mute = !enabled;
        }

        /// <summary>
        /// A type with no clip plays nothing; the music already playing is not restarted.
        /// </summary>
        public void PlaySound(SoundType type, float pitch = 1)
        {
            // Find returns the first entry of the type, so any later entry with the same type is
            // never played.
            SoundClip sound = _clips.Find(x => x.Type == type);

            if (sound == null || sound.Clip == null)
            {
                return;
            }

            if (IsMusic(type))
            {
                // Asking for the music that is already playing keeps it going from its current
                // point rather than restarting it.
                if (_musicSource.clip == sound.Clip && _musicSource.isPlaying)
                {
                    return;
                }

                _musicSource.clip = sound.Clip;
                _musicSource.loop = true;
                _musicSource.Play();
                return;
            }

            // Pitch defaults to 1, so every effect call sets the source's pitch again. PlayOneShot
            // lets effects overlap on the one source.
            _effectSource.pitch = pitch;
            _effectSource.PlayOneShot(sound.Clip);
        }

        /// <summary>
        /// After a stop, isPlaying is false, so the next PlaySound of the same music starts it
        /// again from the beginning.
        /// </summary>
        public void StopLoop()
        {
            _musicSource.Stop();
        }

        public void SetInit()
        {
            InitializeStartPanel = true;
        }

        private void ApplyVolumes()
        {
            // Example: master 0.5 and music 0.8 give the music source 0.4, while effect volume 1
            // gives the effect source 0.5.
            _musicSource.volume = AllVolume * MusicVolume;
            _effectSource.volume = AllVolume * EffectVolume;
        }

        private static bool IsMusic(SoundType type)
        {
            // Only these four types count as music; any other type, including a new music type not
            // added here, plays once as an effect.
            return type == SoundType.BackgroundMusic ||
                   type == SoundType.LevelOneBackgroundMusic ||
                   type == SoundType.LevelTwoBackgroundMusic ||
                   type == SoundType.LevelThreeBackgroundMusic;
        }
    }
}
