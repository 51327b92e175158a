/*
 * Plays a chest's opening animation, pays a random gold reward, then resets and hides the chest so
 * it can be opened again later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameAnalyticsSDK;

public class Chest : MonoBehaviour {
	
	private bool chestOpened;
	void Start () {
		
	}

	public void OpenChest()
	{
		// The flag ignores repeat calls until ChestReward finishes.
		if(!chestOpened)
		{
			chestOpened = true;
			gameObject.GetComponent<Animator>().enabled = true;
			GameAnalytics.NewDesignEvent("Chest Opened");
			StartCoroutine(ChestReward());		
		}
	}
	private IEnumerator ChestReward()
	{
		yield return new WaitForSeconds(1.1f);
		// The integer Range excludes its top value, so this pays 1 to 9 gold.
		GameController.Instance.kingdomControl.AddKingdomFieldResource(KingdomField.Gold, UnityEngine.Random.Range(1,10), true);
		yield return new WaitForSeconds(2.5f);
		gameObject.GetComponent<Animator>().enabled = false;
		transform.GetChild(0).SetPositionAndRotation(transform.GetChild(0).position, transform.rotation);
		transform.GetChild(transform.childCount-1).gameObject.SetActive(false);
		transform.GetChild(transform.childCount-2).gameObject.SetActive(false);
        chestOpened = false;
		gameObject.SetActive(false);
	}
}
