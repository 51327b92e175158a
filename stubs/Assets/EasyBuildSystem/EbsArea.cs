// Stand-in for the EasyBuildSystem asset's area: a sphere of ground where placement and removal are allowed or refused.
using UnityEngine;
using EasyBuildSystem.Scripts.Internal.Components.Prefab;

namespace EasyBuildSystem.Scripts.Internal.Components.Area
{
    public class EbsArea : MonoBehaviour
    {
        public float Radius = 5f;

        public bool AllowPlacement = true;
        public bool AllowDestruction = true;

        public EbsPrefabType[] AllowPlacementOnlyTypes = new EbsPrefabType[0];
        public EbsPrefabType[] AllowDestructionOnlyTypes = new EbsPrefabType[0];
    }
}
