using Core.Loading;
using Core.Messaging;
using UnityEngine;

namespace Core.Audio
{
    /// <summary>
    /// Lives in the first scene and is kept across scenes: plays every sound the game asks for once, at the
    /// sound effect volume, and keeps the music at the music volume.
    /// </summary>
    public class AudioPlayer : MonoBehaviour
    {
        [SerializeField] private AudioSource sfxSource;
        [SerializeField] private AudioSource musicSource;

        private void Awake()
        {
            musicSource.volume = PlayerPreferences.bgmVolume;
            MessageBus.PlayAudio += Play;
            MessageBus.SetBgmVolume += SetMusicVolume;
        }

        private void OnDestroy()
        {
            MessageBus.PlayAudio -= Play;
            MessageBus.SetBgmVolume -= SetMusicVolume;
        }

        private void Play(AudioClip clip) => sfxSource.PlayOneShot(clip, PlayerPreferences.sfxVolume);

        private void SetMusicVolume(float volume) => musicSource.volume = volume;
    }
}
