/*
 * Stops game time through TimescaleController while this component is enabled and starts it again
 * when the component is disabled.
 */
using GameState;
using UnityEngine;

namespace UI
{
    public class StopTimeWhenOn : MonoBehaviour
    {
        private void OnEnable() => TimescaleController.StopTime();
        private void OnDisable() => TimescaleController.StartTime();
    }
}
