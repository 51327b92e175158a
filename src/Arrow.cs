using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Arrow : MonoBehaviour
{
    //The citizen that triggered the arrow
    public CitizenStats Owner;
    //The target to hit
    public GameObject target;

    /// <summary>
    /// Only citizens with isEnemy set react; the arrow passes through other citizens.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Citizen"))
        {
            if (col.GetComponent<CitizenStats>().isEnemy)
            {
                //Objective player
                if (col.gameObject == target)
                {
                    Hit();
                }
                //Other enemy
                else
                {
                    HitOtherEnemy(col.GetComponent<CitizenStats>());
                }
            }
        }
        else if(col.gameObject.CompareTag("Floor") || col.gameObject.CompareTag("Building"))
        {
            StopCoroutine(AutoDisable());
            gameObject.SetActive(false);
        }
    }

    //When enabled from pool we start the autodisable process
    void OnEnable()
    {
        // Starts again on each enable, so a pooled arrow gets a fresh 2 seconds.
        StartCoroutine(AutoDisable());
    }

    //Called when the player citizen hits a citizen so the owner can compute damage
    void Hit()
    {
        // Damage is left to the owner; the arrow only reports the hit.
        Owner.AttackResult();
        StopCoroutine(AutoDisable());
        gameObject.SetActive(false);
    }

    //The Player hit another Enemy
    void HitOtherEnemy(CitizenStats enemy)
    {
        // Hitting an enemy other than the target still deals damage, through a different owner
        // call.
        Owner.AttackToEnemy(enemy);
        StopCoroutine(AutoDisable());
        gameObject.SetActive(false);
    }

    //This arrow is auto-disable in 2 seconds
    IEnumerator AutoDisable()
    {
        yield return new WaitForSeconds(2f);
        gameObject.SetActive(false);
    }
}
