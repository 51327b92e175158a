using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CannonBall : MonoBehaviour {

	private void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.CompareTag("Floor"))
		{			
			StartCoroutine(DisableExplosion());
		}
	}

	/// <summary>
	/// The explosion effect is a single shared object on the camera's Cannon, so a second hit
	/// within 10 seconds moves it.
	/// </summary>
	public IEnumerator DisableExplosion()
	{
		GameController.Instance.camControl.Cam.GetComponent<Cannon>().explosionParticles.transform.position = transform.position + Vector3.up*2;
		GameController.Instance.camControl.Cam.GetComponent<Cannon>().explosionParticles.SetActive(true);
		StartCoroutine(ExplosionDamage());
		
		
		// The ball stays active for 10 seconds so the explosion can play, then returns to the
		// pool.
		yield return new WaitForSeconds(10);		
		GameController.Instance.camControl.Cam.GetComponent<Cannon>().explosionParticles.SetActive(false);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Enemies within 4.1 and citizens within 7 of where the ball hit each take 30 damage. It yields
	/// every ten checks to spread the work over several frames.
	/// </summary>
	private IEnumerator ExplosionDamage()
	{
		Vector3 blast = transform.position;
		int checksThisFrame = 0;
		// Walks a copy, as an enemy killed here leaves the list at once.
		foreach (CitizenStats enemy in GameController.Instance.enemyControl.EnemyList.ToArray())
		{			
			if(Vector3.Distance(enemy.transform.position, blast) <= 4.1f)
			{				
				enemy.GetHit(30);
			}
			if (checksThisFrame == 10) 
			{ 
				yield return null;
				checksThisFrame = 0;
			}
			checksThisFrame++;
		}
		for(int i = 0; i < GameController.Instance.citizControl.CitizenList.Count; i++)
		{
			if (Vector3.Distance(GameController.Instance.citizControl.CitizenList[i].transform.position, blast) <= 7f)
			{							
				GameController.Instance.citizControl.CitizenList[i].GetHit(30);
			}
			else
				Debug.Log(GameController.Instance.citizControl.CitizenList[i].Name + "  " + Vector3.Distance(GameController.Instance.citizControl.CitizenList[i].transform.position, blast));

			if (checksThisFrame == 10)
			{
				yield return null;
				checksThisFrame = 0;
			}
			checksThisFrame++;
		}
		

	}

}
