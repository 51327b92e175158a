/*
 * Reports building overlaps to the first-person placement component under the camera container:
 * touching any collider tagged Building sets its BuildingCollision flag, and leaving one clears
 * it.
 */
using UnityEngine;
using UnityEngine.AI;

public class PlacementCollisionDetection : MonoBehaviour {

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Building"))
        {
            Singleton<GameController>.Instance.CameraContainer.GetComponentInChildren<EasyBuildSystem.Scripts.Internal.EbsFirstPersonPlacement>().BuildingCollision = true;
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.CompareTag("Building"))
        {
            Singleton<GameController>.Instance.CameraContainer.GetComponentInChildren<EasyBuildSystem.Scripts.Internal.EbsFirstPersonPlacement>().BuildingCollision = false;
        }
    }

    /// <summary>
    /// Sets the flag again on every physics step, so leaving one of two overlapping buildings
    /// clears it only until the next step.
    /// </summary>
    private void OnTriggerStay(Collider col)
    {
        if (col.gameObject.CompareTag("Building"))
        {
            Singleton<GameController>.Instance.CameraContainer.GetComponentInChildren<EasyBuildSystem.Scripts.Internal.EbsFirstPersonPlacement>().BuildingCollision = true;
        }
    }


}
