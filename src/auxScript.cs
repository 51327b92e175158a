/*
 * Waits twenty seconds after start, then logs the count of active BuildingStats components.
 */
using UnityEngine;
using System.Collections;

public class auxScript : MonoBehaviour
{

    IEnumerator Start()
    {
        yield return new WaitForSeconds(20);
        Debug.Log(FindObjectsOfType<BuildingStats>().Length);
    }
}
