/*
 * On each enable, waits 0.1 scaled seconds, so a zero timeScale stalls it, then deactivates the
 * `Disabled` object, which must be assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class DisableObject : MonoBehaviour
{

    public GameObject Disabled;

    private void OnEnable()
    {
        StartCoroutine(Disable());
    }

    IEnumerator Disable()
    {
        yield return new WaitForSeconds(0.1f);
        Disabled.SetActive(false);
    }

}
