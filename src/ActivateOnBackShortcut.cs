/*
 * Lets a press of the "Back" input act as a click on the Button found on the same object, so every
 * listener on that button runs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class ActivateOnBackShortcut : MonoBehaviour
    {
        [SerializeField] private Button button;

        private void OnValidate()
        {
            button = GetComponent<Button>();
        }

        private void Update()
        {
            if (Input.GetButtonDown("Back"))
            {
                button.onClick.Invoke();
            }
        }
    }
}
