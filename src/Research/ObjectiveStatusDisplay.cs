/*
 * Renders one objective row: its description, progress text, icon and checkmark state. The text,
 * status and icon references are optional and null-checked, while both checkmark objects are
 * required. isInGame chooses whether colors are set and is also passed to GetProgressString.
 */
using Research;
using TeppichsTools.Data;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

namespace UI.Research
{
    public class ObjectiveStatusDisplay : MonoBehaviour
    {
        [SerializeField]
        private LocalizeStringEvent objectiveTextStringEvent;
        [SerializeField]
        private TMP_Text objectiveText;
        [SerializeField]
        private TMP_Text objectiveStatusText;
        [SerializeField]
        private Image objectiveIconImage;
        [SerializeField]
        private GameObject checkmarkBaseImage;
        [SerializeField]
        private GameObject checkmarkCompletedImage;
        [SerializeField]
        private PickedColor normalColor;
        [SerializeField]
        private PickedColor notRelevantColor;
        [SerializeField]
        private PickedColor completedColor;
        [SerializeField]
        private bool isInGame;

        public void SetObjective(Objective objective)
        {
            // Outside the game, the text colors stay as set on the components.
            if (isInGame)
            {
                // Completion takes priority: a completed objective gets completedColor even when
                // ShowInGame is false, and otherwise ShowInGame chooses between the normal color
                // and the not-relevant color.
                Color color = objective.Completed ? completedColor.color : objective.ShowInGame ? normalColor.color : notRelevantColor.color;

                if (objectiveText != null)
                {
                    objectiveText.color = color;
                }

                if (objectiveStatusText != null)
                {
                    objectiveStatusText.color = color;
                }
            }

            if (objectiveTextStringEvent != null)
            {
                objectiveTextStringEvent.StringReference = objective.description;
            }

            if (objectiveStatusText != null)
            {
                objectiveStatusText.text = objective.GetProgressString(isInGame);
            }

            if (objectiveIconImage != null)
            {
                objectiveIconImage.sprite = objective.sprite;
            }

            // Exactly one of the two checkmark objects is shown.
            checkmarkBaseImage.SetActive(!objective.Completed);
            checkmarkCompletedImage.SetActive(objective.Completed);
        }
    }
}
