/*
 * On click, deactivates and activates the configured objects, handling the two optional single
 * fields before the arrays.
 */
namespace UI.Buttons
{
    using UI.Primitives;
    using UnityEngine;

    public class TurnOffTurnOnButton : ButtonSubscriber
    {
        [SerializeField]
        private GameObject[] turnOffs = new GameObject[0];
        [SerializeField]
        private GameObject[] turnOns = new GameObject[0];


        [Header("Legacy")]
        [SerializeField]
        private GameObject turnOff;
        [SerializeField]
        private GameObject turnOn;

        protected override void Payload()
        {
            if (turnOff != null)
            {
                turnOff.SetActive(false);
            }

            if (turnOn != null)
            {
                turnOn.SetActive(true);
            }

            // Turn-offs run before turn-ons, so an object listed in both arrays ends up active.
            foreach(GameObject turningOff in turnOffs)
            {
                turningOff.SetActive(false);
            }

            foreach (GameObject turningOn in turnOns)
            {
                turningOn.SetActive(true);
            }
        }
    }
}
