using System.Collections.Generic;
using System.Linq;
using TeppichsTools.Data;
using UnityEngine;
using UnityEngine.Localization;

namespace Missions
{
    public class SideMissionHolder : ScriptableObject
    {
        /// <summary>The chance, 0 to 1, that a location offers a side mission.</summary>
        public float sideMissionSpawnChance;

        [SerializeField] private List<SideMissionSetup> setups = new List<SideMissionSetup>();
        [SerializeField] private UnitySerializedDictionary<LocationType, LocalizedString> flavorTexts = new UnitySerializedDictionary<LocationType, LocalizedString>();

        /// <summary>
        /// A new side mission at the location, with a random setup of the location's type.
        /// </summary>
        public SideMission GetRandomSideMissionForLocation(SideMissionLocation location)
        {
            List<SideMissionSetup> fitting = setups.Where(s => s.locationType == location.locationType).ToList();
            SideMissionSetup setup = fitting[Random.Range(0, fitting.Count)];
            return new SideMission
            {
                location = location,
                locationType = location.locationType,
                setup = setup,
                nightMode = setup.nightMode,
                eliteMode = setup.eliteMode
            };
        }

        public LocalizedString GetFlavorTextForLocationType(LocationType locationType) => flavorTexts[locationType];
    }
}
