/*
 * Drives an Image fill from a stored fraction. SetCurrentAmount divides a raw amount by Maxbar,
 * and HandleBar copies that fraction to bar.fillAmount every half real second while the object is
 * active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InfoBar : MonoBehaviour
{

    public Image bar;
    private float maxbar = (100f);
    private float currentAmount;

    public float CurrentAmount
    {
        get
        {
            return currentAmount;
        }

        set
        {
            // Stored unchanged, unlike with SetCurrentAmount, so callers must already pass a
            // fraction.
            currentAmount = value;
        }
    }

    public float Maxbar
    {
        get
        {
            return maxbar;
        }

        set
        {
            maxbar = value;
        }
    }

    IEnumerator Start()
    {
        yield return new WaitForSecondsRealtime(0.1f);
        StartCoroutine(HandleBar());
    }

    public void SetCurrentAmount(float amount)
    {
        // E.g. 25 with Maxbar 100 stores 0.25, a quarter-filled bar.
        currentAmount = amount / Maxbar;
    }

    public IEnumerator HandleBar()
    {
        while (gameObject.activeSelf)
        {
            yield return new WaitForSecondsRealtime(0.5f);
            bar.fillAmount = currentAmount;
        }
    }

    private void OnEnable()
    {
        StartCoroutine(HandleBar());
    }

}
