/*
 * On each enable, turns mirror on, or off when Negative_enabled is set.
 */
using UnityEngine;

public class EnableIFObject : MonoBehaviour {
    public GameObject mirror;
    public bool Negative_enabled;

    void OnEnable()
    {
        if (Negative_enabled)
        {
            mirror.SetActive(false);
        }
        else
        {
            mirror.SetActive(true);
        }
    }
}
