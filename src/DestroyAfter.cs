/*
 * Removes its game object once duration real-time seconds pass after enabling, plus a 0.1-second
 * Destroy delay.
 */
using UnityEngine;
using System.Collections;

public class DestroyAfter : MonoBehaviour {

    public float duration = 1;

    IEnumerator DestroySelf()
    {
        yield return new WaitForSecondsRealtime(duration);
        Destroy(gameObject, .1f);
    }

    void OnEnable()
    {
        StartCoroutine(DestroySelf());
    }
}
