/*
 * Shows the selected ultimate's state on a HUD icon. It listens to recharge, duration and cooldown
 * ticks from UltimateMessageBus from Awake to OnDestroy. The charge image shows both the recharge
 * progress and the remaining duration, while the ultimate image fill shows the cooldown. Two
 * flags, isReady and during, make the ready effects and the duration vibration start and stop only
 * once each. Start hides the whole object when no ultimate is selected.
 */
using Core.Messaging;
using Pawn.Ultimates;
using UnityEngine;

namespace UI.Ultimates
{
    public class UltimateFillVisualizer : MonoBehaviour
    {
        [SerializeField] private GameObject readyIndicator;
        [SerializeField] private UnityEngine.UI.Image chargeImage;
        [SerializeField] private UnityEngine.UI.Image ultimateImage;
        [SerializeField] private UnityEngine.UI.Image ultimateBackground;
        [SerializeField] private Animation anim;
        [SerializeField] private string animCharge = "Pulse_OneShot";
        [SerializeField] private string animReady = "Pulse_Loop";
        [SerializeField] private string animDuration = "Vibrate_Loop";

        [SerializeField] private AudioClip readySfx;

        /// <summary>
        /// Set when the charge reaches full and cleared by the first duration tick.
        /// </summary>
        private bool isReady;
        /// <summary>
        /// Set by the first duration tick and cleared by the next cooldown tick.
        /// </summary>
        private bool during;

        private void Awake()
        {
            UltimateMessageBus.OnUltimateRecharge += ReactToUltimateRecharge;
            UltimateMessageBus.OnUltimateDurationTick += ReactToUltimateDurationTick;
            UltimateMessageBus.OnUltimateCooldownTick += ReactToUltimateCooldownTick;
        }

        private void Start()
        {
            if (UltimateMessageBus.selectedUltimate == null)
            {
                gameObject.SetActive(false);
                return;
            }
            
            readyIndicator.SetActive(false);
            chargeImage.fillAmount = 0;
            ultimateImage.fillAmount = 1;
            // Without a sprite on the ultimate, the images keep the sprites they already have.
            if (UltimateMessageBus.selectedUltimate.sprite != null)
            {
                ultimateBackground.sprite = UltimateMessageBus.selectedUltimate.sprite;
                ultimateImage.sprite = UltimateMessageBus.selectedUltimate.sprite;
            }
        }

        private void OnDestroy()
        {
            UltimateMessageBus.OnUltimateRecharge -= ReactToUltimateRecharge;
            UltimateMessageBus.OnUltimateDurationTick -= ReactToUltimateDurationTick;
            UltimateMessageBus.OnUltimateCooldownTick -= ReactToUltimateCooldownTick;
        }

        private void ReactToUltimateRecharge(float rechargePercentage)
        {
            chargeImage.fillAmount = rechargePercentage;
            // Once ready, ticks still update the fill but no longer replay any animation.
            if (isReady)
            {
                return;
            }

            // The clamped fill amount is compared, not the raw value, so a percentage of 1 or more
            // counts as full. Every tick below full restarts the one-shot pulse.
            if (chargeImage.fillAmount < 1)
            {
                anim.Stop();
                anim.Play(animCharge);
            }
            else
            {
                // The ready state is entered once: the indicator, the looping animation and the
                // sound start together.
                isReady = true;
                readyIndicator.SetActive(true);
                anim.Play(animReady);
                MessageBus.InvokePlayAudio(readySfx);
            }
        }

        private void ReactToUltimateCooldownTick(float cooldown)
        {
            ultimateImage.fillAmount = cooldown;
            // The first cooldown tick after a duration ends the vibration; later cooldown ticks
            // only set the fill.
            if (during)
            {
                during = false;
                anim.Stop(animDuration);
            }
        }

        private void ReactToUltimateDurationTick(float remainingPercentage)
        {
            chargeImage.fillAmount = remainingPercentage;
            // Using the ultimate leaves the ready state, so the next full recharge triggers the
            // ready effects again.
            if (isReady)
            {
                isReady = false;
                readyIndicator.SetActive(false);
                anim.Stop(animReady);
            }

            // The vibration loop starts only on the first tick of a duration.
            if (during) return;
            during = true;
            anim.Play(animDuration);
        }
    }
}
