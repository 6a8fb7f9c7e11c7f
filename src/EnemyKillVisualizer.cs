/*
 * Counts enemy deaths reported by GameplayMessageBus while enabled, shows the count as text and
 * pulses an animation on each kill.
 */
using TMPro;
using UnityEngine;

namespace UI
{
    public class EnemyKillVisualizer : MonoBehaviour
    {
        [SerializeField, HideInInspector] private TMP_Text text;
        [SerializeField] private Animation anim;

        /// <summary>
        /// Starts at 0 and is never reset, so the count carries over when the component is disabled
        /// and enabled again. Deaths that happen while it is disabled are not counted.
        /// </summary>
        private int kills;

        private void OnValidate()
        {
            if (text == null)
            {
                text = GetComponent<TMP_Text>();
            }
        }

        private void OnEnable()
        {
            // Shows the current count at once, before any new death arrives.
            RefreshText();
            Core.Messaging.GameplayMessageBus.EnemyDeath += EnemyDeath;
        }

        private void OnDisable()
        {
            Core.Messaging.GameplayMessageBus.EnemyDeath -= EnemyDeath;
        }

        private void EnemyDeath()
        {
            kills++;
            RefreshText();
            
            // Stopping first makes each kill restart the pulse from its beginning.
            anim.Stop();
            anim.Play();
        }

        private void RefreshText()
        {
            text.text = kills.ToString();
        }
    }
}
