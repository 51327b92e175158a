// Stand-in for the HyperLuminalGames minimap asset: Location markers, LocationManager and the MinimapDisplay settings.
using System.Collections.Generic;
using UnityEngine;

namespace HyperLuminalGames
{
    /// <summary>A point shown on the minimap while its object is active and it has not been removed.</summary>
    public class Location : MonoBehaviour
    {
        void OnEnable()
        {
            LocationManager.Locations.Add(this);
        }

        void OnDisable()
        {
            LocationManager.Locations.Remove(this);
        }
    }

    public class LocationManager : MonoBehaviour
    {
        /// <summary>The locations the minimap shows.</summary>
        public static readonly List<Location> Locations = new List<Location>();
    }
}

/// <summary>What the minimap shows: which marker kinds and at which distance scale.</summary>
public class MinimapDisplay : MonoBehaviour
{
    public bool ShowBuildings = true;
    public bool ShowCitizenCombat = true;
    public bool ShowCitizenPasive = true;
    public float Distance_Scale = 1f;

    public void RemoveLocation(HyperLuminalGames.Location location)
    {
        HyperLuminalGames.LocationManager.Locations.Remove(location);
    }
}
