/*
 * Loads the sound effect and music sliders from stored preferences and forwards each later slider
 * change to the message bus.
 */
using Core.Loading;
using Core.Messaging;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

namespace UI
{
    public class AudioOptions : MonoBehaviour
    {
        [SerializeField] private Slider sliderSfx;
        [SerializeField] private Slider sliderBgm;

        void Awake()
        {
            // A negative stored volume is replaced with 0.25 and written back before the slider
            // shows it.
            if (PlayerPreferences.sfxVolume < 0)
                PlayerPreferences.sfxVolume = 0.25f;
            sliderSfx.value = PlayerPreferences.sfxVolume;
            // The listener is added only after the value is set, so the initial assignment does
            // not send a volume message.
            sliderSfx.onValueChanged.AddListener(MessageBus.InvokeSetSfxVolume);
            
            if (PlayerPreferences.bgmVolume < 0)
                PlayerPreferences.bgmVolume = 0.25f;
            sliderBgm.value = PlayerPreferences.bgmVolume;
            sliderBgm.onValueChanged.AddListener(MessageBus.InvokeSetBgmVolume);
        }
    }
}
