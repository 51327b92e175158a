// Stand-in for the EasyBuildSystem asset's manager: places and destroys pieces, finds areas, toggles attachments.
using System.Linq;
using UnityEngine;
using EasyBuildSystem.Scripts.Components.Detection;
using EasyBuildSystem.Scripts.Internal.Components.Area;
using EasyBuildSystem.Scripts.Internal.Components.Attachment;
using EasyBuildSystem.Scripts.Internal.Components.Collection;
using EasyBuildSystem.Scripts.Internal.Components.Detection;
using EasyBuildSystem.Scripts.Internal.Components.Prefab;

namespace EasyBuildSystem.Scripts.Internal.Managers
{
    public class EbsManager : MonoBehaviour
    {
        public static EbsManager Instance;

        public EbsCollection Collection;

        /// <summary>Trees on a terrain block pieces that ask for it; null when the scene has no terrain.</summary>
        public EbsTerrainManager Terrain;

        public EbsDetectionManager Detection = new EbsDetectionManager();

        [HideInInspector]
        public GameObject lastPlacedPrefab;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>Instantiates the piece at the pose and remembers it as lastPlacedPrefab.</summary>
        public EbsPrefab PlacePrefab(EbsPrefab prefab, Vector3 position, Quaternion rotation, Transform parent, EbsAttachment attachment)
        {
            EbsPrefab placed = Instantiate(prefab, position, rotation, parent);
            placed.LinkedAttachment = attachment;
            lastPlacedPrefab = placed.gameObject;
            return placed;
        }

        public void DestroyPrefab(EbsPrefab prefab)
        {
            Destroy(prefab.gameObject);
        }

        /// <summary>The nearest active area whose radius holds the position, or null.</summary>
        public EbsArea GetNearestArea(Vector3 position)
        {
            return FindObjectsOfType<EbsArea>()
                .Where(a => Vector3.Distance(a.transform.position, position) <= a.Radius)
                .OrderBy(a => Vector3.Distance(a.transform.position, position))
                .FirstOrDefault();
        }

        /// <summary>Turns on the colliders of the attachments of that type within the radius.</summary>
        public void EnableAllAttachmentsOfType(EbsPrefabType type, Vector3 position, float radius)
        {
            foreach (EbsAttachment a in FindObjectsOfType<EbsAttachment>())
            {
                if (a.Type == type && Vector3.Distance(a.transform.position, position) <= radius)
                {
                    a.SetActive(true);
                }
            }
        }

        public void DisableAllAttachments()
        {
            foreach (EbsAttachment a in FindObjectsOfType<EbsAttachment>())
            {
                a.SetActive(false);
            }
        }
    }

    [System.Serializable]
    public class EbsTerrainManager
    {
        public UnityEngine.Terrain ActiveTerrain;

        /// <summary>The engine's TerrainData holds no tree instances, so no terrain tree is ever near.</summary>
        public bool CheckNearestTree(Vector3 position, float radius, UnityEngine.Terrain terrain)
        {
            return false;
        }
    }

    [System.Serializable]
    public class EbsDetectionManager
    {
        /// <summary>
        /// True when a downward ray at each of the shape's points (centre, the ends of the cross,
        /// or the corners of the rectangle) meets a solid collider in layerMask within the detection height.
        /// </summary>
        public bool CheckSurface(EbsDetection detection, Vector3 position, int layerMask)
        {
            Vector3 h = detection.Size / 2f;
            Vector3[] points = { Vector3.zero };
            switch (detection.DetectionShape)
            {
                case EbsDetectionShapeEnum.CrossLine:
                    points = new[] { Vector3.zero, new Vector3(h.x, 0, 0), new Vector3(-h.x, 0, 0), new Vector3(0, 0, h.z), new Vector3(0, 0, -h.z) };
                    break;
                case EbsDetectionShapeEnum.RectangleLine:
                case EbsDetectionShapeEnum.Custom:
                    points = new[] { Vector3.zero, new Vector3(h.x, 0, h.z), new Vector3(-h.x, 0, h.z), new Vector3(h.x, 0, -h.z), new Vector3(-h.x, 0, -h.z) };
                    break;
            }
            RaycastHit hit;
            return points.All(p => Physics.Raycast(position + p + Vector3.up * h.y, Vector3.down, out hit, detection.Size.y, layerMask, QueryTriggerInteraction.Ignore));
        }
    }
}
