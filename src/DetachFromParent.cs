/*
 * Detaches this object from its parent when it starts, leaving it at the hierarchy root.
 */
using UnityEngine;

public class DetachFromParent : MonoBehaviour
{
    void Start ()
    {
        transform.parent = null;
    }
} // END
