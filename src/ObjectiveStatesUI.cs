/*
 * Shows one of two markers for an objective, refreshing each time the object is enabled:
 * reward-available while Status is set and the reward is unclaimed, finished once it is claimed,
 * and neither while Status is unset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveStatesUI : MonoBehaviour 
{
    public SingleObjective s_o;
    public GameObject rewardavailable, finishedObjective;

    IEnumerator Start()
    {
        // s_o is taken from the SingleObjective on this object only after six seconds, so until
        // then CheckObjective uses whatever s_o was already set to.
        yield return new WaitForSeconds(6f);
        s_o = GetComponent<SingleObjective>();
    }

    public void CheckObjective()
    {
        if (s_o.Status)
        {
            if (s_o.ClaimedReward)
            {
                rewardavailable.SetActive(false);
                finishedObjective.SetActive(true);
            }
            else
            {
                rewardavailable.SetActive(true);
                finishedObjective.SetActive(false);
            }
        }
        else
        {
            rewardavailable.SetActive(false);
            finishedObjective.SetActive(false);
        }
    }

    void OnEnable()
    {
        CheckObjective();
    }
}
