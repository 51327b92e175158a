/*
 * Highlights buildings through their Outline components in two separate ways. OutlineBuilding
 * keeps one building's outline switched on until HideOutline runs or another building replaces it.
 * CitizenInBuilding plays a short pulse on the first active mesh of a building. The pulse runs as
 * a coroutine and records its Outline in pulsing, so a new pulse can stop the old one and reset
 * its outline.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Outliner : MonoBehaviour
{

    GameObject actualbuilding;

    Outline pulsing;

    int outlineWidth = 15;

    public Color OutlineColor;

    public void HideOutline()
    {
        if (actualbuilding != null)
        {
            actualbuilding.GetComponentInChildren<Outline>().enabled = false;
            actualbuilding = null;
        }
    }


    public void OutlineBuilding(GameObject building)
    {
        if(actualbuilding != null)
        {
            HideOutline();
        }
        actualbuilding = building;
        // Only the first Outline found under the building is switched on, and HideOutline switches
        // off that same one.
        actualbuilding.GetComponentInChildren<Outline>().enabled = true;
    }

    public void CitizenInBuilding(GameObject building)
    {
        // Restarts the pulse. An earlier fade is cut off and its outline put out at full width.
        StopAllCoroutines();
        if (pulsing != null)
        {
            pulsing.enabled = false;
            pulsing.OutlineWidth = 15;
        }
        StartCoroutine(OutlineFade(GetMeshObject(building)));
    }


    GameObject GetMeshObject(GameObject root)
    {
        MeshRenderer[] meshes = root.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mesh in meshes)
        {
            if (mesh.gameObject.activeSelf)
            {
                return mesh.gameObject;
            }
        }
        return null;
    }

    IEnumerator OutlineFade(GameObject obj)
    {
        Outline outl = obj.GetComponent<Outline>();
        pulsing = outl;
        outl.enabled = true;
        int loopcicles = 0;
        outl.OutlineWidth = 0;
        // Runs three pulses, each easing the width up toward 15 and back below 3. Each step covers
        // 13% of the remaining gap, so from 0 the width goes to 1.95, then 3.65. Yielding a float
        // resumes on the next frame, so the speed follows the frame rate.
        while (loopcicles < 3)
        {
            while (outl.OutlineWidth <= 14.9f)
            {
                outl.OutlineWidth = Mathf.Lerp(outl.OutlineWidth, 15, 0.13f);
                yield return 0.02f;
            }

            while (outl.OutlineWidth >= 3f)
            {
                outl.OutlineWidth = Mathf.Lerp(outl.OutlineWidth, 2.9f, 0.13f);
                yield return 0.02f;
            }
            loopcicles++;
        }

        while (outl.OutlineWidth >= 0.1f)
        {
            outl.OutlineWidth = Mathf.Lerp(outl.OutlineWidth, 0, 0.13f);
            yield return 0.02f;
        }

        outl.enabled = false;
        outl.OutlineWidth = 15;
        pulsing = null;
    }


}
