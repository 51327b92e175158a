/*
 * Activates a target object interval seconds after Start, counted in real time so time scale has
 * no effect.
 */
using UnityEngine;
using System.Collections;

public class EnableAfter : MonoBehaviour {
    public GameObject target;
    public float interval = 5;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(EnableAfterInterval());
    }

    IEnumerator EnableAfterInterval()
    {
        
        yield return new WaitForSecondsRealtime(interval);
        // target must be assigned by then, and it is activated only once.
        target.SetActive(true);
    }
}
