using System.Collections;
using System.Collections.Generic;
using Cyvatix.Core;
using UnityEngine;

namespace Cyvatix.Audio
{
    /// <summary>
    /// Проигрывает музыку и звуковые эффекты на источниках своего объекта с учетом громкостей.
    /// </summary>
    public class AudioManager : SingletonGlobal<AudioManager>
    {
        /// <summary>
        /// Тип источника звука.
        /// </summary>
        public enum TypesAudioSource
        {
            Sfx,
            Music
        }

        /// <summary>
        /// Источники музыки.
        /// </summary>
        private readonly List<AudioSource> musicSources = new List<AudioSource>();

        /// <summary>
        /// Источники звуковых эффектов.
        /// </summary>
        private readonly List<AudioSource> sfxSources = new List<AudioSource>();

        private float volume = 1f;
        private float volumeMusic = 1f;
        private float volumeSounds = 1f;

        /// <summary>
        /// Общая громкость.
        /// </summary>
        public float Volume
        {
            set { volume = value; UpdateVolumes(); }
        }

        /// <summary>
        /// Громкость музыки.
        /// </summary>
        public float VolumeMusic
        {
            set { volumeMusic = value; UpdateVolumes(); }
        }

        /// <summary>
        /// Громкость звуковых эффектов.
        /// </summary>
        public float VolumeSounds
        {
            set { volumeSounds = value; UpdateVolumes(); }
        }

        /// <summary>
        /// Инициализация громкостей.
        /// </summary>
        /// <param name="volumeMusic">Громкость музыки.</param>
        /// <param name="volumeSounds">Громкость звуковых эффектов.</param>
        /// <param name="mute">Звук выключен.</param>
        public void DoInit(float volumeMusic, float volumeSounds, bool mute)
        {
            this.volumeMusic = volumeMusic;
            this.volumeSounds = volumeSounds;
            this.volume = mute ? 0f : 1f;
            UpdateVolumes();
        }

        /// <summary>
        /// Проиграть звук на свободном источнике заданного типа.
        /// </summary>
        /// <param name="clip">Звук.</param>
        /// <param name="type">Тип источника.</param>
        /// <param name="loop">Повторять.</param>
        public void PlaySound(AudioClip clip, TypesAudioSource type = TypesAudioSource.Sfx, bool loop = false)
        {
            var sources = type == TypesAudioSource.Music ? musicSources : sfxSources;
            var source = sources.Find(x => !x.isPlaying);
            if (source == null)
            {
                source = gameObject.AddComponent<AudioSource>();
                sources.Add(source);
            }

            source.clip = clip;
            source.loop = loop;
            source.volume = GetVolume(type);
            source.Play();
        }

        /// <summary>
        /// Остановить звук, при fade больше нуля - с затуханием за fade секунд.
        /// </summary>
        /// <param name="clip">Звук.</param>
        /// <param name="fade">Время затухания.</param>
        public void StopSound(AudioClip clip, float fade = 0f)
        {
            foreach (var source in GetPlayingSources(clip))
            {
                if (fade > 0f)
                {
                    StartCoroutine(FadeOut(source, fade));
                }
                else
                {
                    source.Stop();
                }
            }
        }

        /// <summary>
        /// Проигрывается ли звук.
        /// </summary>
        /// <param name="clip">Звук.</param>
        /// <returns>Звук проигрывается.</returns>
        public bool IsPlaying(AudioClip clip)
        {
            return GetPlayingSources(clip).Count > 0;
        }

        private List<AudioSource> GetPlayingSources(AudioClip clip)
        {
            var playing = musicSources.FindAll(x => x.isPlaying && x.clip == clip && clip != null);
            playing.AddRange(sfxSources.FindAll(x => x.isPlaying && x.clip == clip && clip != null));
            return playing;
        }

        private float GetVolume(TypesAudioSource type)
        {
            return volume * (type == TypesAudioSource.Music ? volumeMusic : volumeSounds);
        }

        private void UpdateVolumes()
        {
            musicSources.ForEach(x => x.volume = GetVolume(TypesAudioSource.Music));
            sfxSources.ForEach(x => x.volume = GetVolume(TypesAudioSource.Sfx));
        }

        /// <summary>
        /// Затухание по реальному времени, чтобы работать и при остановленной игре.
        /// </summary>
        private IEnumerator FadeOut(AudioSource source, float fade)
        {
            var clip = source.clip;
            var startVolume = source.volume;
            for (var time = 0f; time < fade && source.clip == clip; time += Time.unscaledDeltaTime)
            {
                source.volume = startVolume * (1f - time / fade);
                yield return null;
            }

            if (source.clip == clip)
            {
                source.Stop();
            }
        }
    }
}
