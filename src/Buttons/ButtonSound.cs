/*
 * Plays the configured audio clip through the message bus whenever the button's payload runs.
 */
using Core.Messaging;
using UI.Primitives;
using UnityEngine;

namespace UI.Buttons
{
    internal class ButtonSound : ButtonSubscriber
    {
        [SerializeField] private AudioClip audioClip;

        protected override void Payload() =>
            MessageBus.InvokePlayAudio(audioClip);
    }
}
