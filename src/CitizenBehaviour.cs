/*
 * Runs an endless routine for each citizen that alternates work and wandering, timed by the wall
 * clock. Six real seconds after start it reads CitizenList and starts SingleCitizenBehaviour for
 * each citizen; NewCitizenAutoBehaviour does the same for a citizen added later. Every 10 s the
 * routine sends a working citizen out once its work span is over, or starts AutoMove for an idle
 * one. AutoMove walks between random points taken from DestinationArray's children and, after its
 * spare span, sends the citizen back to work.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CitizenBehaviour : MonoBehaviour {
    private List<CitizenStats> citizens;
    public Transform DestinationArray;
    /// <summary>
    /// All three spans are in minutes, because they are compared with DateTime TotalMinutes.
    /// </summary>
    private int workingTimeInterval = 600;
    private int spareTimeInterval = 300;
    private int spareDestinationTimeInterval = 50;


    IEnumerator Start ()
    {
        yield return new WaitForSecondsRealtime(6);
        citizens = GameController.Instance.citizControl.CitizenList;
        AutoCitizen();
    }

    private void AutoCitizen()
    {
        for (int i = 0; i < citizens.Count; i++)
        {
            StartCoroutine(SingleCitizenBehaviour(citizens[i]));
        }
        
    }

    public void NewCitizenAutoBehaviour(CitizenStats c)
    {       
        StartCoroutine(SingleCitizenBehaviour(c));
    }

    private IEnumerator SingleCitizenBehaviour(CitizenStats c)
    {
        while (true)
        {
            yield return new WaitForSecondsRealtime(10);
            // Holds the routine while this citizen is the selected one and the input controller
            // reports a command.
            while(c.Id == GameController.Instance.citizControl.SelectedCitizen.Id && GameController.Instance.inputControl.GetCitizenComand())
            {
                yield return new WaitForSeconds(10);
            }
            if(c.WorkBuilding != 0)
            {
                if(c.Working)
                {
                    while ((System.DateTime.Now - c.startWorkingTime).TotalMinutes < workingTimeInterval )
                    {
                        yield return new WaitForSecondsRealtime(10);
                    }
                    GameController.Instance.citizControl.SingleCitizenExitBuilding(c);
                    StartCoroutine(AutoMove(c));
                    
                }
                else if(!c.autoMoving)StartCoroutine(AutoMove(c));
            }
            else if (!c.autoMoving) StartCoroutine(AutoMove(c));
        }

    }

    private IEnumerator AutoMove(CitizenStats c)
    {
        // Set here and cleared only after the citizen is sent to work, so SingleCitizenBehaviour
        // starts no second AutoMove in the meantime.
        c.autoMoving = true;
        c.startSpareTime = System.DateTime.Now;
        while((System.DateTime.Now-c.startSpareTime).TotalMinutes < spareTimeInterval)
        {
            if (!c.autoPath)
            {
                // Each new leg waits until 50 minutes have passed since the last arrival.
                while ((System.DateTime.Now - c.startSpareDestinationTime).TotalMinutes < spareDestinationTimeInterval)
                {
                    yield return new WaitForSeconds(2);
                }

                // A random point is picked only while autoDestination is Vector3.zero; otherwise
                // the stored point is reused.
                if (c.autoDestination == Vector3.zero) { c.autoDestination = SelectRandomDestination(c); }
                GameController.Instance.citizControl.CitizenToDestination(c, c.autoDestination);
                c.autoPath = true;
            }
            else
            {
                // An arrival is a position within 2 units of autoDestination, checked every 2 s.
                while (Vector3.Distance(c.autoDestination, c.transform.position) > 2)
                {
                    yield return new WaitForSeconds(2);
                }
                SelectConcreteSpareDestination(c);
                c.startSpareDestinationTime = System.DateTime.Now;
                c.autoPath = false;
            }
            yield return new WaitForSecondsRealtime(2);

        }
        // If the citizen cannot go to work, a fresh AutoMove starts with a new spare timer, and
        // autoMoving stays true.
        if(c.WorkBuilding != 0 && !c.Fighting && !GameController.Instance.enemyControl.kingdomUnderAttack) {
            GameController.Instance.citizControl.CitizenGoToWork(GameController.Instance.buildingControl.GetBuildingById(c.WorkBuilding).gameObject, c);
            c.autoMoving = false;
        }
        else
        {
            c.startSpareTime = System.DateTime.Now;
            StartCoroutine(AutoMove(c));
        }
    }

    private Vector3 SelectRandomDestination(CitizenStats c)
    {
        // The integer Range excludes its top value, so any child index from 0 to childCount - 1
        // can be picked. The loop rerolls until the point differs from the current destination.
        Vector3 dest = DestinationArray.GetChild(Random.Range(0,DestinationArray.childCount)).position;
        while(c.autoDestination == dest)
        {
            dest = DestinationArray.GetChild(Random.Range(0, DestinationArray.childCount)).position;
        }

        return dest;
    }

	private void SelectConcreteSpareDestination(CitizenStats c)
	{
		
	}
}
