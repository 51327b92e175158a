/*
 * Deactivates this object when a collider tagged Building enters its trigger.
 */
using UnityEngine;

public class TreeDestruction : MonoBehaviour
{
	void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Building"))
        {
            gameObject.SetActive(false);
        }
    }
}
