/*
 * Plays named clips from two inspector lists on two child AudioSources, "MusicSource" for looping
 * music and "SoundFxSource" for one-shot effects. WakeUp finds those children, so it has to run
 * before anything plays. Unknown names make First throw InvalidOperationException.
 */
using Melvania.Base.Structure;
using System;
using System.Linq;
using UnityEngine;

namespace Melvania.RpgSimGame.Sound {
    public class SoundController : SingletonMonoBehaviour {

        #region Variables

        [Serializable]
        public class GameSound {

            #region Variables

            public string Name;
            public AudioClip Clip;
            #endregion
        }

        public System.Collections.Generic.List<GameSound> Musics;
        public System.Collections.Generic.List<GameSound> SoundEffects;

        private AudioSource _musicSource;
        private AudioSource _soundFxSource;

        #endregion

        #region Functions

        public override void WakeUp() {
            base.WakeUp();

            _musicSource = transform.Find("MusicSource").GetComponent<AudioSource>();
            _soundFxSource = transform.Find("SoundFxSource").GetComponent<AudioSource>();
        }

        public void PlayMusic(string musicName) {
            // If the clip is already assigned, the method returns without restarting the track. It
            // checks the assigned clip, not whether it is playing.
            if (_musicSource.clip == Musics.First(x => x.Name == musicName).Clip) {
                return;
            }

            _musicSource.clip = Musics.First(x => x.Name == musicName).Clip;
            _musicSource.loop = true;
            _musicSource.Play();
        }

        public void PlaySound(string soundName) {
            // Effects share one source, so a new effect cuts off any effect still playing.
            _soundFxSource.clip = SoundEffects.First(x => x.Name == soundName).Clip;
            _soundFxSource.loop = false;
            _soundFxSource.Play();
        }
        #endregion
    }
}
