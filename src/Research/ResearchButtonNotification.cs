/*
 * Shown only while research is unlocked and the facility has not been visited. The check runs only
 * on enable, so the object can switch itself off but turns back on only when something else
 * activates it.
 */
using Core.Loading;
using UnityEngine;

namespace UI.Research
{
    public class ResearchButtonNotification : MonoBehaviour
    {
        private void OnEnable()
        {
            Refresh();
        }

        private void Refresh()
        {
            gameObject.SetActive(PlayerPreferences.isResearchUnlocked && !PlayerPreferences.hasVisitedResearchFacility);
        }
    }
}
