/*
 * Each frame, after the Update calls, turns this object to face the assigned camera in the
 * horizontal plane only.
 */
using UnityEngine;

namespace Norritec.UltimateTextDamage
{
    public class LookAtCameraTextDamage : MonoBehaviour
    {
        public Transform trCamera;

        // Update is called once per frame
        void LateUpdate()
        {
            Vector3 v = trCamera.position - transform.position;
            // Zeroing y keeps the text upright, so it turns only about the vertical axis.
            v.y = 0.0f;

            transform.rotation = Quaternion.LookRotation(v.normalized);
        }
    }
}
