/*
 * Tracks the game's objectives and their rewards. Rows from GameController.Instance.dM are copied
 * into the objectives and rewards lists. The CheckObjectives coroutine then tests each unfinished
 * objective every five seconds through GetRequirementById and GetRequirement. A met objective is
 * marked done and persisted, and the event button is shown. The UI then calls ShowObjective and
 * ClaimReward: ShowObjective remembers the objective in actualobjective, and ClaimReward marks it
 * claimed, saves it and adds its up to three rewards to the kingdom.
 */
using UnityEngine;
using System.Collections.Generic;
using SQL.Tablas;
using System.Collections;

public class GameRequirementController : MonoBehaviour {

	private KingdomController kingdom;
	private CitizenController citizens;
	private BuildingController buildings;
	private SingleObjective actualobjective;
	/// <summary>
	/// Written only by GetRequirementById and keeps its value between calls. An id outside 1 to 20
	/// therefore returns whatever the previous call set, or the enum's default on the first call.
	/// </summary>
	private Requirement r;
	public List<SingleObjective> objectives = new List<SingleObjective>();
	public List<SingleReward> rewards = new List<SingleReward>();
	// Use this for initialization
	IEnumerator Start () {

		// The controllers are read only after one second. FillObjectives runs after four more
		// real-time seconds, and it needs dM's objective and reward lists to be filled by then.
		yield return  new WaitForSeconds(1f);
		kingdom =  GameController.Instance.kingdomControl;
		citizens = GameController.Instance.citizControl;
		buildings = GameController.Instance.buildingControl;
	
		yield return new WaitForSecondsRealtime (4f);
		FillObjectives ();
		StartCoroutine (CheckObjectives ());
	}
	/// <summary>
	/// Returns whether a requirement is met, using three switches in turn. The first returns early
	/// for resource, population and selected-citizen checks, and otherwise sets checkID. The second
	/// uses checkID as a building kind. The third handles objective-based requirements. Anything
	/// not matched returns false.
	/// </summary>
	public bool GetRequirement(Requirement r, int amount)
	{
		int checkID=0;
		// Re-reads the building controller while its stats list is still empty.
		if (buildings.BStatsList.Count == 0) {
			buildings = GameController.Instance.buildingControl;
		
		}

		switch(r)
		{
		case Requirement.Resources_Food:
			// Every resource test is strict: with amount 100, a stock of 101 passes and a stock of
			// exactly 100 does not.
			if(kingdom.Food >amount){
				return true;
			}
			break;
		case Requirement.Resources_Gold:
			if(kingdom.Gold >amount){
				return true;
			}
			break;
		case Requirement.Resources_Wood:
			if(kingdom.Wood >amount){
				return true;
			}
			break;
		case Requirement.Resources_Stone:
			if(kingdom.Stone >amount){
				return true;
			}
			break;
		case Requirement.Resources_Iron:
			if(kingdom.Iron >amount){
				return true;
			}	
			break;
		case Requirement.Resources_Housing:
			if(kingdom.Housing >amount){
				return true;
			}	
			break;
			case Requirement.Resources_Potions:
			if(kingdom.Potions >amount){
				return true;
			}	
			break;
		case Requirement.Resources_Beer:
			if(kingdom.Beer >amount){
				return true;
			}	
			break;
		case Requirement.Resources_Mushrooms:
			if(kingdom.Mushrooms >amount)
			{
				return true;
			}
			break;
		case Requirement.Resources_Mounts:
			if(kingdom.Mounts >amount){
				return true;
			}	
			break;
		case Requirement.Resources_CanonBall:
			if(kingdom.CanonBalls >amount){
				return true;
			}	
			break;
		case Requirement.PopulationFirstRank:
			if(kingdom.NCitizens>25){
				return true;
			}
			break;
		case Requirement.PopulationSecondRank:
			if(kingdom.NCitizens>50){
				return true;
			}
			break;
		case Requirement.PopulationThirdRank:
			if(kingdom.NCitizens>100){
				return true;
			}
			break;
		case Requirement.Population_Soldiers:
			// The counter starts at 1, not 0: 15 matching citizens give 16 and pass the test,
			// while 14 give 15 and fail. Kind is matched as a substring, so any kind containing
			// Soldier, Captain, Ranger or Warrior counts.
			int count1= 1;
			if(kingdom.NCitizens >1){
				for (int i = 0; i < citizens.CitizenList.Count; i++)
				{
					if (citizens.CitizenList[i].Kind.Contains("Soldier") || citizens.CitizenList[i].Kind.Contains("Captain") || citizens.CitizenList[i].Kind.Contains("Ranger")
						|| citizens.CitizenList[i].Kind.Contains("Warrior"))
					{
						count1 += 1;
					}
				}
				if(count1>15){
					return true;
				}
			}
			break;
		case Requirement.Population_Soldiers_SecondRank:
			int count2= 1;
			if(kingdom.NCitizens >1){
				for (int i = 0; i < citizens.CitizenList.Count; i++)
				{
					if (citizens.CitizenList[i] != null)
					{
						if (citizens.CitizenList[i].Kind.Contains("Soldier") || citizens.CitizenList[i].Kind.Contains("Captain") || citizens.CitizenList[i].Kind.Contains("Ranger")
							|| citizens.CitizenList[i].Kind.Contains("Warrior"))
						{
							count2 += 1;
						}
					}
				}
				if(count2>50){
					return true;
				}
			}
			break;
		case Requirement.Population_Multirace:
			// Starts at 1, so a single citizen whose Race contains Undead or whose Kind contains
			// Orc makes the count 2 and passes. This check is made only while NCitizens is above
			// 1.
			int count = 1;
			if(kingdom.NCitizens >1){
				for (int i = 0; i < citizens.CitizenList.Count; i++)
				{
					if (citizens.CitizenList[i] != null)
					{
						if (citizens.CitizenList[i].Race.Contains("Undead") || citizens.CitizenList[i].Kind.Contains("Orc"))
						{
							count += 1;
						}
					}
				}
				if(count>1){
					return true;
				}
			}
			break;
		case Requirement.Building_House:
			
			// For building requirements, checkID is the kind passed to GetBuildingByKind in the
			// second switch.
			checkID = 3;
			break;
		case Requirement.Building_Farm:
			
			checkID = 4;
			break;
		case Requirement.Building_Mill:
			checkID = 5;
			break;
		case Requirement.Building_Sawmill:
			checkID = 6;
			break;
		case Requirement.Building_Mine:
			checkID = 7;
			break;
		case Requirement.Building_Dock:
			checkID = 8;
			break;
		case Requirement.Building_Barracks:
			checkID = 9;
			break;
		case Requirement.Building_TrainingField:
			checkID = 10;
			break;
		case Requirement.Building_Market:
			checkID = 15;
			break;
		case Requirement.Building_Graveyard:
			checkID = 16;
			break;
		case Requirement.Building_Forge:
			
			checkID = 17;
			break;
		case Requirement.Building_WizardTower:
			checkID = 18;
			break;
		case Requirement.Building_Inn:
			
			checkID = 20;
			break;
		case Requirement.Building_Prision:
			
			checkID = 21;
			break;
		case Requirement.Building_Stable:
			checkID = 22;
			break;
		case Requirement.Building_Tournament:
			
			checkID = 23;
			break;
		case Requirement.Building_AirShipField:
			checkID = 24;
			break;
		case Requirement.Objectives_1:
			// For Objectives_1 to Objectives_14, checkID is a zero-based index into objectives,
			// which the third switch tests for Status. For 15 to 20, the index set here is not
			// read.
			checkID = 0;
			break;
		case Requirement.Objectives_2:
			checkID = 1;
			break;
		case Requirement.Objectives_3:
			checkID =2;
			break;
		case Requirement.Objectives_4:
			checkID = 3;
			break;
		case Requirement.Objectives_5:
			checkID = 4;
			break;
		case Requirement.Objectives_6:
			checkID = 5;
			break;
		case Requirement.Objectives_7:
			checkID = 6;
			break;
		case Requirement.Objectives_8:
			checkID = 7;
			break;
		case Requirement.Objectives_9:
			checkID = 8;
			break;
		case Requirement.Objectives_10:
			 checkID = 9;
			break;
		case Requirement.Objectives_11:
			checkID = 10;
			break;
		case Requirement.Objectives_12:
			checkID = 11;
			break;
		case Requirement.Objectives_13:
			checkID = 12;
			break;
		case Requirement.Objectives_14:
			checkID = 13;
			break;
		case Requirement.Objectives_15:
			checkID = 14;
			break;
		case Requirement.Objectives_16:
			checkID = 15;
			break;
		case Requirement.Objectives_17:
			checkID = 16;
			break;
		case Requirement.Objectives_18:
			checkID = 17;
			break;
		case Requirement.Objectives_19:
			checkID = 18;
			break;
		case Requirement.Objectives_20:
			checkID = 19;
			break;
		case Requirement.Citizen_Building_Assigned:
			// Met as soon as the selected citizen's WorkBuilding is nonzero.
			if (GameController.Instance.citizControl.SelectedCitizen.WorkBuilding != 0) {
				
				return true;
			}
			break;
		}
		switch (r) {
		case Requirement.Building_House:
		case Requirement.Building_Farm:
		case Requirement.Building_Mill:
		case Requirement.Building_Sawmill:
		case Requirement.Building_Dock:
		case Requirement.Building_Mine:
		case Requirement.Building_Market:
		case Requirement.Building_Stable:
		case Requirement.Building_Forge:
		case Requirement.Building_Inn:
		case Requirement.Building_Prision:
		case Requirement.Building_Barracks:
		case Requirement.Building_TrainingField:
		case Requirement.Building_Graveyard:
		case Requirement.Building_WizardTower:
		case Requirement.Building_Tournament:
		case Requirement.Building_AirShipField:
			// A building requirement passes only when amount is 0 and at least one building of
			// that kind exists. Any other amount returns false. CheckObjectives always passes 0.
			if (amount == 0 && GameController.Instance.buildingControl.BStatsList.Count > 0 && GameController.Instance.buildingControl.GetBuildingByKind (checkID)) {
				
				return true;

			}
			break;
		}
		switch(r)
		{
			case Requirement.Objectives_1:
			case Requirement.Objectives_2:
			case Requirement.Objectives_3:
			case Requirement.Objectives_4:
			case Requirement.Objectives_5:
			case Requirement.Objectives_6:
			case Requirement.Objectives_7:
			case Requirement.Objectives_8:
			case Requirement.Objectives_9:
			case Requirement.Objectives_10:
			case Requirement.Objectives_11:
			case Requirement.Objectives_12:
			case Requirement.Objectives_13:
			case Requirement.Objectives_14:
			// An index past the end of objectives falls through to false.
			if(checkID<objectives.Count){
				if(objectives[checkID].Status==true){
				return true;
				}
			}
			break;
		case Requirement.Objectives_15:
			Debug.Log (r + "  amount " + amount);
			// These cases repeat the population thresholds of 25, 50 and 100 citizens and also log
			// the requirement and amount.
			if (kingdom.NCitizens > 25) {
				return true;
			}
			break;
		case Requirement.Objectives_16:
			Debug.Log (r + "  amount " + amount);
			if (kingdom.NCitizens > 50) {
				return true;
			}
			break;
		case Requirement.Objectives_17:
			Debug.Log (r + "  amount " + amount);
			if (kingdom.NCitizens > 100) {
				return true;
			}
			break;
		case Requirement.Objectives_18:
			Debug.Log (r + "  amount " + amount);
		
			int count1 = 1;
			// Unlike the Population_Soldiers case, this runs without the NCitizens guard.
			for (int i = 0; i < citizens.CitizenList.Count; i++)
				{
					if (citizens.CitizenList[i].Kind.Contains("Soldier") || citizens.CitizenList[i].Kind.Contains("Captain") || citizens.CitizenList[i].Kind.Contains("Ranger")
						|| citizens.CitizenList[i].Kind.Contains("Warrior"))
					{
						count1 += 1;
					}
				}
				if(count1>15){
					return true;
				}
		
			break;
		case Requirement.Objectives_19:
			Debug.Log (r + "  amount " + amount);

			int count2 = 1;
			for (int i = 0; i < citizens.CitizenList.Count; i++)
			{
				if (citizens.CitizenList[i].Kind.Contains("Soldier") || citizens.CitizenList[i].Kind.Contains("Captain") || citizens.CitizenList[i].Kind.Contains("Ranger")
					|| citizens.CitizenList[i].Kind.Contains("Warrior"))
				{
					count2 += 1;
				}
			}
			if (count2 > 50)
			{
				return true;
			}


			break;
		case Requirement.Objectives_20:
				// Starts at 1 and is compared with amount, so with amount 0 the test passes even
				// when no citizen matches.
				int count = 1;
				for (int i = 0; i < citizens.CitizenList.Count; i++)
					{
							if (citizens.CitizenList[i].Race.Contains("Undead") || citizens.CitizenList[i].Kind.Contains("Orc"))
							{
								count += 1;
							}
						
					}
					if(count>amount){
						return true;
					}
			break;
		}
		return false;
	}

	/// <summary>
	/// Overwrites existing entries by index rather than adding new ones. The objectives and rewards
	/// lists must already hold at least as many entries as dM's lists, or indexing throws.
	/// Afterwards, index i in objectives matches index i in dM.objectives, which
	/// UpdateObjectivesInfo relies on.
	/// </summary>
	public void FillObjectives(){
		
		List<Objectives> rObjectives = GameController.Instance.dM.objectives;
		List<Rewards> rRewards = GameController.Instance.dM.rewards;
		Debug.Log ("REAL OBJECTIVES"+rObjectives.Count);
		Debug.Log ("OBJECTIVES"+objectives.Count);
		for (int i = 0; i < rObjectives.Count; i++) {
			
			objectives [i].Id = rObjectives [i].Id;
			objectives [i].Name = rObjectives [i].Name;
			objectives [i].Requirement1 = rObjectives [i].Requirement1;
			objectives [i].Requirement2 = rObjectives [i].Requirement2;
			objectives [i].Requirement3 = rObjectives [i].Requirement3;
			objectives [i].Requirement4 = rObjectives [i].Requirement4;
			objectives [i].Requirement5 = rObjectives [i].Requirement5;
			objectives [i].Requirement6 = rObjectives [i].Requirement6;
			objectives [i].Requirement7 = rObjectives [i].Requirement7;
			objectives [i].Requirement8 = rObjectives [i].Requirement8;
			objectives [i].Reward1 = rObjectives [i].Reward1;
			objectives [i].Reward2 = rObjectives [i].Reward2;
			objectives [i].Reward3 = rObjectives [i].Reward3;
			objectives [i].ClaimedReward = rObjectives [i].ClaimedReward;
			objectives [i].Text = rObjectives [i].Text;
			objectives [i].Status=rObjectives[i].Status;
		

		}

		for (int i = 0; i < rRewards.Count; i++) {
			rewards [i].Id = rRewards [i].Id;
			// The reward's Element column becomes Name, which GetIdByElement and
			// AddKingdomResources read.
			rewards [i].Name = rRewards [i].Element;
			rewards [i].Amount = rRewards [i].Amount;

		}
	}

	/// <summary>
	/// Finds the dM row whose Id matches and uses the same index in objectives. It marks that
	/// objective done, sends a design event, copies Status and ClaimedReward into the row and saves
	/// the row. Only the first match is handled.
	/// </summary>
	public void UpdateObjectivesInfo(int n_objective){
		List<Objectives> rObjectives = GameController.Instance.dM.objectives;
		for (int i = 0; i <rObjectives.Count; i++) {
			
			if (n_objective == rObjectives [i].Id) {
				objectives [i].Status=true;
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Objective Acomplished: " + objectives [i].Name);
				rObjectives [i].Status = objectives [i].Status;
				rObjectives [i].ClaimedReward=objectives[i].ClaimedReward;
				GameController.Instance.dM.UpdateRecord (rObjectives [i]);
				break;
			}

		}
	}

	/// <summary>
	/// Looks up the objective by Id rather than by index, marks it done, persists it and shows the
	/// event button.
	/// </summary>
	public void FinishObjective(int objective){
		for (int i = 0; i < objectives.Count; i++) {

			if (objectives [i].Id == objective) {
           		objectives[i].Status=true;
				UpdateObjectivesInfo (objectives [i].Id);
				GameController.Instance.uIC.EventButton.SetActive (true);
				break;
			}
		}

	}

	/// <summary>
	/// n_objective is a zero-based index, not an Id. Reward ids are one-based: Reward1 = 3 reads
	/// rewards[2]. The buttons follow three cases: done and unclaimed shows Claim, claimed shows
	/// Already Claimed, and otherwise both are hidden.
	/// </summary>
	public void ShowObjective(int n_objective){
		
		actualobjective = objectives [n_objective];
		GameController.Instance.uIC.ShowObjective (actualobjective.Text, rewards [actualobjective.Reward1 - 1].Amount.ToString (),
			rewards [actualobjective.Reward2 - 1].Amount.ToString (),
			rewards [actualobjective.Reward3 - 1].Amount.ToString (),
			GetIdByElement (rewards [actualobjective.Reward1 - 1].Name),
			GetIdByElement (rewards [actualobjective.Reward2 - 1].Name),
			GetIdByElement (rewards [actualobjective.Reward3 - 1].Name));
		if (!actualobjective.ClaimedReward && actualobjective.Status) {
			GameController.Instance.uIC.ClaimReward.SetActive (true);
			GameController.Instance.uIC.RewardAlreadyClaimed.SetActive (false);
		} else if (actualobjective.ClaimedReward) {
			GameController.Instance.uIC.ClaimReward.SetActive (false);
			GameController.Instance.uIC.RewardAlreadyClaimed.SetActive (true);
		} else {
			GameController.Instance.uIC.ClaimReward.SetActive (false);
			GameController.Instance.uIC.RewardAlreadyClaimed.SetActive (false);
		}
	}

	public void ClaimReward(){
		// ClaimedReward is set before UpdateObjectivesInfo so the saved row carries it. The UI is
		// switched afterwards, so Claim cannot be pressed again for the same objective.
		actualobjective.ClaimedReward = true;
		UpdateObjectivesInfo(actualobjective.Id);
		SelectKingdomReward (actualobjective);
		GameController.Instance.uIC.ClaimReward.SetActive (false);
		GameController.Instance.uIC.RewardAlreadyClaimed.SetActive (true);
	}


	/// <summary>
	/// Turns a reward name into the number passed to ShowObjective; unknown names give 0.
	/// </summary>
	int GetIdByElement(string n){
		int id = 0;
		switch (n) {
		case "Food":
			id = 1;
			break;
		case "Wood":
			id = 2;
			break;
		case "Stone":
			id = 3;
		    break;
		case "Iron":
			id = 4;
			break;
		case "Gold":
			id = 5;
			break;
		case"Housing":
			id = 6;
		    break;
		case "Citizen":
			id = 7;
			break;
		case "Soldier":
			id = 8;
			break;
		case "Mount":
			id = 9;
		    break;
		}
		return id;
	}

	IEnumerator CheckObjectives(){
		while (true) {
			yield return new WaitForSeconds (5f);


			// Waits one frame before each unfinished objective is tested, spreading the checks
			// across frames. Finished objectives are skipped without waiting.
			for (int i = 0; i < objectives.Count; i++) {
				if (objectives [i].Status == false) {
					yield return new WaitForEndOfFrame ();
					// The objective's Id picks the requirement, and amount 0 enables the building
					// checks.
					if (GetRequirement (GetRequirementById (objectives [i].Id), 0)) {
						FinishObjective (objectives [i].Id);
					}
				}
					
			}
		}
	}
	Requirement GetRequirementById(int id){
		switch(id)
		{

		// Objective ids 1 to 14 map to buildings, 15 to 17 to population ranks, 18 and 19 to
		// soldier counts, and 20 to the mixed-race check.
		case 1:
			r = Requirement.Building_House;
			break;
		case 2:
			r = Requirement.Building_Farm;
			break;
		case 3:
			r = Requirement.Building_Mill;
			break;
		case 4:
			r = Requirement.Building_Sawmill;
			break;
		case 5:
			r = Requirement.Building_Mine;
			break;
		case 6:
			r = Requirement.Building_Dock;
			break;
		case 7:
			r = Requirement.Building_Market;
			break;
		case 8:
			r = Requirement.Building_Forge;
			break;
		case 9:
			r = Requirement.Building_Inn;
			break;
		case 10:
			r = Requirement.Building_Prision;
			break;
		case 11:
			r = Requirement.Building_Stable;
			break;
		case 12:
			r = Requirement.Building_Tournament;
			break;
		case 13:
			r = Requirement.Building_AirShipField;
			break;
		case 14:
			r = Requirement.Building_WizardTower;
			break;
		case 15:
			r = Requirement.PopulationFirstRank;
			break;
		case 16:
			r = Requirement.PopulationSecondRank;
			break;
		case 17:
			r = Requirement.PopulationThirdRank;
			break;
		case 18:
			r = Requirement.Population_Soldiers;
			break;
		case 19:
			r = Requirement.Population_Soldiers_SecondRank;
			break;
		case 20:
			r = Requirement.Population_Multirace;
			break;

		}
		return r;
	}

	void SelectKingdomReward(SingleObjective s_objective){
		
		// Each reward is tested against all three slots, so a reward id placed in two slots is
		// added twice. Storage is refreshed once, after every reward has been added.
		for (int i = 0; i < rewards.Count; i++) {

			if (s_objective.Reward1 == rewards [i].Id) {
				AddKingdomResources (rewards [i].Name, rewards [i].Amount);
			}
			if (s_objective.Reward2 == rewards [i].Id) {
				AddKingdomResources (rewards [i].Name, rewards [i].Amount);
			}
			if (s_objective.Reward3 == rewards [i].Id) {
				AddKingdomResources (rewards [i].Name, rewards [i].Amount);
			}
				
		}
		GameController.Instance.kingdomControl.UpdateKingdomStorage ();
	}


	void AddKingdomResources(string s, int amount){
		// Names not listed fall back to KingdomField.Name. Citizen and Soldier both add to
		// NCitizens.
		KingdomField f = KingdomField.Name;
		switch (s) {
		case "Food":
			f = KingdomField.Food;
			break;
		case "Gold":
			f = KingdomField.Gold;
			break;
		case "Wood":
			f = KingdomField.Wood;
			break;
		case "Stone":
			f = KingdomField.Stone;
			break;
		case "Iron":
			f = KingdomField.Iron;
			break;
		case "Housing":
			f = KingdomField.Housing;
			break;
		case "Citizen":
			f = KingdomField.NCitizens;
			break;
		case "Soldier":
			f = KingdomField.NCitizens;
			break;
		case "Mount":
			f = KingdomField.Mounts;
			break;
		}
		GameController.Instance.kingdomControl.AddKingdomFieldResource (f, amount, false);
	
	}
}
