using System;

namespace Missions
{
    public enum LocationType
    {
        City,
        Industrial,
        Wilderness
    }

    /// <summary>
    /// A side mission rolled for a location: the setup gives the task and its night and elite modes.
    /// </summary>
    [Serializable]
    public class SideMission
    {
        public SideMissionLocation location;
        public LocationType locationType;
        public SideMissionSetup setup;
        public bool nightMode;
        public bool eliteMode;
    }
}
