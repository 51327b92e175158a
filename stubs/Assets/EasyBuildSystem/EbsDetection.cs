// Stand-in for the EasyBuildSystem asset's detection settings: the footprint a piece checks for ground under it.
using UnityEngine;
using EasyBuildSystem.Scripts.Components.Detection;

namespace EasyBuildSystem.Scripts.Internal.Components.Detection
{
    [System.Serializable]
    public class EbsDetection
    {
        public EbsDetectionShapeEnum DetectionShape;

        /// <summary>Footprint width (x), depth (z) and the height (y) searched for ground.</summary>
        public Vector3 Size = Vector3.one;
    }
}
