/*
 * Stops scaled time at zero or resumes it at normal speed.
 */
using UnityEngine;

namespace GameState
{
    public static class TimescaleController
    {
        public static void StopTime() => Time.timeScale = 0;

        public static void StartTime() => Time.timeScale = 1;
    }
}
