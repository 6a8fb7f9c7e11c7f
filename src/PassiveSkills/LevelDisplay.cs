/*
 * Shows or hides a lock-state image for a passive skill level.
 */
using UnityEngine;

namespace UI.PassiveSkills
{
    public class LevelDisplay : MonoBehaviour
    {
        [SerializeField] private UnityEngine.UI.Image unlockImage;

        public void SetUnlocked(bool unlocked)
        {
            unlockImage.gameObject.SetActive(unlocked);
        }
    }
}
