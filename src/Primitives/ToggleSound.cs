/*
 * Plays the configured audio clip through the message bus on every toggle value change, whether
 * switched on or off.
 */
using Core.Messaging;
using UI.Primitives;
using UnityEngine;

namespace UI.Primitives
{
    internal class ToggleSound : ToggleSubscriber
    {
        [SerializeField] private AudioClip audioClip;

        protected override void Payload(bool isOn) =>
            MessageBus.InvokePlayAudio(audioClip);
    }
}
