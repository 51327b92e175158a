// The host's building prefabs: Prefabs/Buildings/<BuildingType> and the EbsCollection "Buildings" the placement picks from.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using EasyBuildSystem.Scripts.Internal.Components.Collection;
using EasyBuildSystem.Scripts.Internal.Components.Prefab;
using UnityEngine;
using UnityEngine.AI;

namespace KingdomHost
{
    public static class Buildings
    {
        /// <summary>Width, height and depth of each kind, in BuildingType order.</summary>
        static readonly Vector3[] sizes =
        {
            new Vector3(16, 14, 16), // Castle
            new Vector3(8, 5, 1.5f), // Wall
            new Vector3(6, 5, 6), // House
            new Vector3(8, 4, 8), // Farm
            new Vector3(6, 9, 6), // Mill
            new Vector3(8, 5, 6), // Sawmill
            new Vector3(6, 5, 6), // Mine
            new Vector3(8, 2, 10), // Dock
            new Vector3(10, 6, 8), // Barracks
            new Vector3(10, 2, 10), // TrainingField
            new Vector3(4, 12, 4), // Tower
            new Vector3(4, 1.5f, 0.5f), // Fence
            new Vector3(4, 1.5f, 0.8f), // StoneFence
            new Vector3(6, 1, 6), // Crop
            new Vector3(8, 4, 8), // Market
            new Vector3(8, 2, 8), // Graveyard
            new Vector3(6, 5, 6), // Forge
            new Vector3(5, 14, 5), // WizardTower
            new Vector3(4, 0.2f, 4), // Road
            new Vector3(8, 6, 8), // Inn
            new Vector3(8, 6, 8), // Prision
            new Vector3(8, 5, 6), // Stable
            new Vector3(16, 4, 12), // Tournament
            new Vector3(14, 8, 14) // AirShipField
        };

        public static void Register()
        {
            foreach (BuildingType type in Enum.GetValues(typeof(BuildingType)))
            {
                BuildingType t = type;
                Resources.Register("Prefabs/Buildings/" + t, () => Build(t));
            }
            Resources.Register("Buildings", Collection);
        }

        /// <summary>
        /// The English names of the kinds, which name their minimap markers (the BuildingIcons
        /// items): read from the Language rows of the shipped static script. A kind without a row
        /// is left out.
        /// </summary>
        public static string[] EnglishNames()
        {
            string script = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Databases", "static.sql"));
            List<string> names = new List<string>();
            foreach (BuildingType type in Enum.GetValues(typeof(BuildingType)))
            {
                Match m = Regex.Match(script, "\\('BUILDING_" + type.ToString().ToUpper() + "',\\s*'((?:[^']|'')*)'");
                if (m.Success)
                {
                    names.Add(m.Groups[1].Value.Replace("''", "'"));
                }
            }
            return names.ToArray();
        }

        /// <summary>
        /// One piece per kind number, the same prefabs the loader uses. Kind k is BuildingType k-1;
        /// index 0, which no kind has, holds the Castle, as GetBuildingTypeByNumber maps it.
        /// </summary>
        static EbsCollection Collection()
        {
            EbsCollection collection = ScriptableObject.CreateInstance<EbsCollection>();
            collection.name = "Buildings";
            for (int kind = 0; kind <= sizes.Length; kind++)
            {
                BuildingType t = kind == 0 ? BuildingType.Castle : (BuildingType)(kind - 1);
                collection.Prefabs.Add(Resources.Load<GameObject>("Prefabs/Buildings/" + t).GetComponent<EbsPrefab>());
            }
            return collection;
        }

        /// <summary>
        /// The building standing on its origin: child 0 the placement preview (the child
        /// BuildingStats.Start would drop), child 1 the model with its outline, child 2 the entrance
        /// in front of the door.
        /// </summary>
        static GameObject Build(BuildingType type)
        {
            Vector3 size = sizes[(int)type];
            Vector3 center = new Vector3(0, size.y / 2f, 0);
            GameObject root = new GameObject(type.ToString());
            root.tag = "Building";
            Make.Box(root, size, center);
            BuildingStats stats = root.AddComponent<BuildingStats>();
            stats.BuildingKind = (int)type + 1;
            stats.Name = "BUILDING_" + type.ToString().ToUpper();
            EbsPrefab piece = root.AddComponent<EbsPrefab>();

            GameObject preview = Make.Object("Preview", root.transform);
            preview.layer = 2;
            preview.AddComponent<MeshRenderer>().material = new Material { name = type + "Preview" };
            Make.Box(preview, size, center).isTrigger = true;
            preview.AddComponent<Rigidbody>().isKinematic = true;
            preview.AddComponent<PlacementCollisionDetection>();
            preview.SetActive(false);
            piece.PreviewPrefab = preview;
            stats.Preview = preview;

            GameObject model = Make.Object("Model", root.transform);
            model.AddComponent<MeshRenderer>().material = new Material { name = type.ToString() };
            Outline outline = model.AddComponent<Outline>();
            outline.OutlineWidth = 15;
            outline.enabled = false;

            stats.entrance = Make.Object("Entrance", root.transform, new Vector3(0, 0, size.z / 2f + 1.5f)).transform;
            if (type == BuildingType.Inn)
            {
                Tavern(root, size);
            }
            return root;
        }

        /// <summary>
        /// The Inn's night: lamps over the door, and ten party-goers waiting at the door for their
        /// spots on a ring around a centre in front of it.
        /// </summary>
        static void Tavern(GameObject inn, Vector3 size)
        {
            TavernLights tavern = inn.AddComponent<TavernLights>();
            tavern.Lamps = Make.Object("Lamps", inn.transform, new Vector3(0, size.y, size.z / 2f));
            tavern.Lamps.AddComponent<Light>();
            tavern.Lamps.SetActive(false);

            Vector3 centre = new Vector3(0, 0, size.z / 2f + 7f);
            Transform spots = Make.Object("PartySpots", inn.transform, centre).transform;
            tavern.partyPositionCenter = Make.Object("Centre", spots, centre).transform;
            tavern.PartyPeople = Make.Object("PartyPeople", inn.transform);
            for (int i = 1; i <= 10; i++)
            {
                float a = i * 36f * Mathf.Deg2Rad;
                Transform spot = Make.Object("Spot" + i, spots, centre + new Vector3(Mathf.Cos(a), 0, Mathf.Sin(a)) * 3f).transform;
                GameObject guest = Make.Object("PartyCitizen" + i, tavern.PartyPeople.transform, new Vector3(0, 0, size.z / 2f + 1f));
                Set(tavern, "partyPosition" + i, spot);
                Set(tavern, "PartyCitizen" + i, guest.AddComponent<Animator>());
                Set(tavern, "Agent" + i, guest.AddComponent<NavMeshAgent>());
            }
            tavern.PartyPeople.SetActive(false);
        }

        static void Set(TavernLights tavern, string field, object value)
        {
            typeof(TavernLights).GetField(field).SetValue(tavern, value);
        }
    }
}
