/*
 * Shows construction of a building by growing this object over it. Once Target and StartGrow are
 * set, the coroutine finds the building's largest box collider and hides the building's meshes. It
 * then raises this object's height once a second until BuildTimeLeft runs out. At the end it marks
 * the building finished, shows its meshes and deactivates itself. OnEnable clears the progress
 * fields, so a pooled instance starts fresh.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Grow : MonoBehaviour {
	GameObject target;
	public float ConstructionTime;
	private float finalYscale;
	private int timeToBuild;
	public Text timeLeft;
	public BoxCollider targetCollider;
	private int timeSaveinterval;



	#region properties

	public GameObject Target{

		get{ 
			return target;
		}
		set{
			target = value;
		}
	}


	#endregion
	#region functions
	private void OnEnable(){
		ConstructionTime = 0.0f;
		timeToBuild =0;
		finalYscale = 0.0f;
		timeSaveinterval = 0;
	}

	public void StartGrow(){
		StartCoroutine (GrowBuilding());
	}
	#endregion

	private IEnumerator GrowBuilding(){

		// The first part of a coroutine runs inside StartCoroutine, so this one-frame wait lets
		// Target be set just after StartGrow.
		yield return null;

			ConstructionTime =target.GetComponent<BuildingStats>().ConstructionTime;
		timeToBuild = target.GetComponent<BuildingStats>().BuildTimeLeft;

		if (target.GetComponents<BoxCollider> ().Length >1) {
			targetCollider = GetBiggerCollider ();
		}else{
			targetCollider =target.GetComponent<BoxCollider>();
		}
			
		MeshRenderer[] meshtodisable = target.GetComponentsInChildren<MeshRenderer> ();
		for(int i =0;i<meshtodisable.Length;i++){
				 meshtodisable[i].enabled = false;
		}
		finalYscale =targetCollider.size.y;

		if (timeToBuild == ConstructionTime) {
			// A new building starts at near-zero height; a resumed one at the height its used-up
			// time reached. The y-scale grows by finalYscale/ConstructionTime each second.
			transform.localScale = new Vector3 (targetCollider.size.x, 0.001f, targetCollider.size.z);
		} else {
				
			// For example, with ConstructionTime 60, 20 seconds left and height 3, the start
			// height is 3 × 40 / 60 = 2. Twenty steps of 0.05 then bring it back to 3.
			transform.localScale = new Vector3 (targetCollider.size.x, finalYscale * (ConstructionTime - timeToBuild) / ConstructionTime, targetCollider.size.z);
		}
		transform.localRotation = targetCollider.transform.localRotation;
		transform.position = target.transform.position;
		yield return new WaitForEndOfFrame ();
		while(timeToBuild>0){
			yield return new WaitForSeconds (1f );
			timeToBuild--;
			timeSaveinterval++;
			SetTimeLeft ();
			transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y+ finalYscale/ConstructionTime, transform.localScale.z);
			// Progress is written to BuildTimeLeft in blocks of 30 seconds, so up to 29 counted
			// seconds may not be stored yet if the coroutine stops.
			if (timeSaveinterval == 30) {
				target.GetComponent<BuildingStats> ().BuildTimeLeft -= timeSaveinterval;
				timeSaveinterval = 0;
			}
		}

		target.GetComponent<BuildingStats>().UnderConstruction = false;
		target.GetComponent<BuildingStats>().BuildTimeLeft = 0;
		for(int i =0;i<meshtodisable.Length;i++){
			meshtodisable[i].enabled = true;
		}
		gameObject.SetActive (false);

	}
	private void SetTimeLeft(){
	}

	/// <summary>
	/// Compares local collider sizes by vector length; between equal sizes, the first one found is
	/// kept.
	/// </summary>
	private BoxCollider GetBiggerCollider(){
		Vector3 biggerSize = Vector3.zero;
		BoxCollider biggerCollider = new BoxCollider ();
		foreach (BoxCollider c in target.GetComponents<BoxCollider>()) {
			if (c.size.magnitude > biggerSize.magnitude) {
				biggerSize = c.size;
				biggerCollider = c;
			}
		}
		return biggerCollider;
	}
}
