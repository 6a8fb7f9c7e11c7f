using UnityEngine;
using UnityEngine.Localization;

namespace Missions.CriticalTasks
{
    /// <summary>
    /// A task the round sets the player for a while, told in its description.
    /// </summary>
    public class CriticalTask : ScriptableObject
    {
        public LocalizedString description;
    }
}
