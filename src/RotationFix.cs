/*
 * Puts back the rotation captured in Awake after every frame's updates, so world orientation stays
 * fixed.
 */
using UnityEngine;

public class RotationFix : MonoBehaviour
{
    Quaternion rotation;

    void Awake()
    {
        rotation = transform.rotation;
    }

    void LateUpdate()
    {
        transform.rotation = rotation;
    }

}
