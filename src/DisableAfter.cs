/*
 * Deactivates its own object `duration` real seconds after each enable; WaitForSecondsRealtime
 * ignores Time.timeScale, so a pause does not delay it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisableAfter : MonoBehaviour {

    public float duration = 1;

    IEnumerator DisableSelf()
    {
        yield return new WaitForSecondsRealtime(duration);
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        StartCoroutine(DisableSelf());
    }
}
