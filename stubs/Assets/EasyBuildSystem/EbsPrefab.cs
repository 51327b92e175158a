// Stand-in for the EasyBuildSystem asset's piece: the component on a buildable prefab, with its type, rules and preview.
using UnityEngine;
using EasyBuildSystem.Scripts.Internal.Components.Attachment;
using EasyBuildSystem.Scripts.Internal.Components.Condition;
using EasyBuildSystem.Scripts.Internal.Components.Detection;

namespace EasyBuildSystem.Scripts.Internal.Components.Prefab
{
    public class EbsPrefab : MonoBehaviour
    {
        public EbsPrefabType Type;

        public EbsCondition Condition = new EbsCondition();

        public EbsDetection Detection;

        public EbsPrefabTerrain Terrain;

        /// <summary>Degrees added to the 45-degree step of each turn of the preview.</summary>
        public Vector3 RotationAxis;

        /// <summary>An inactive child holding the preview's look; placement instantiates it on its own.</summary>
        public GameObject PreviewPrefab;

        [HideInInspector]
        public EbsAttachment LinkedAttachment;

        public void ShowPreviewPrefab()
        {
            PreviewPrefab.SetActive(true);
        }

        public void HidePreviewPrefab()
        {
            PreviewPrefab.SetActive(false);
        }

        public void ShowBuildPrefab()
        {
            SetBuildRenderers(true);
        }

        public void HideBuildPrefab()
        {
            SetBuildRenderers(false);
        }

        /// <summary>The renderers of the piece itself, those under PreviewPrefab left out.</summary>
        void SetBuildRenderers(bool visible)
        {
            foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
            {
                if (PreviewPrefab == null || !r.transform.IsChildOf(PreviewPrefab.transform))
                {
                    r.enabled = visible;
                }
            }
        }
    }

    /// <summary>A kind of piece; attachments and areas name the kinds they take.</summary>
    public class EbsPrefabType : ScriptableObject
    {
        public string Name;
        public int UniqueId;
    }

    [System.Serializable]
    public class EbsPrefabTerrain
    {
        public bool TreeDetection;
        public float TreeDetectionRadius = 1f;
    }
}
