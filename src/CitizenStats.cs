/*
 * Holds one unit's stats and runs its life in the scene as a MonoBehaviour: the same component
 * serves kingdom citizens and, with isEnemy set, raiders. Start and OnEnable launch a repeating
 * meal timer and, after a delay, the behaviour trees. BeginAutoBehaviour, Stop and the spare-time
 * helpers move a unit between player orders, idling and work. Combat runs from animation events:
 * Attack or AttackResult roll damage against combat_target, GetHit lowers HP, and DieNow starts
 * Die, which for most units ends in DisableAll so the pooled body can come back. Nearly every
 * outside effect goes through GameController.Instance's controllers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HyperLuminalGames;
using BehaviorDesigner.Runtime;


public class CitizenStats : MonoBehaviour {

	/// <summary>
	/// Id 1 is treated specially in Die: it does not reduce kingdom resources and its body is not
	/// disabled.
	/// </summary>
	int id;

	string name;

	string race;//elf or human

	string kind;//kind of citizen (farmer,warrior etcc)

	int level;
	int workingTimeInterval = 1;
	int spareTimeInterval = 1;
	int spareDestinationTimeInterval = 1;

	public int WorkingTimeInterval{
		get { return workingTimeInterval; }
		set {
			workingTimeInterval = value;
		}
	}

	public int SpareTimeInterval{
		get { return spareTimeInterval; }
		set { 
			spareTimeInterval = value;
		}
	}

	public int SpareDestinationTimeInterval{
		get { return spareDestinationTimeInterval; }
		set { 
			spareDestinationTimeInterval = value;
		}
	}

	int houseBuilding;

	int workBuilding;

	int hP;

	/// <summary>
	/// Eat keeps Hunger at most 100 when raising it; it falls by one per missed meal, and reaching
	/// exactly 0 starts Starving.
	/// </summary>
	int hunger;
	int happiness;//not yet developed

	int leadership;
	int combat;
	int farming;
	int gathering;
	int mining;
	int fishing;
	int trade;
	int craft;//Exceptions of the standard, need to be a blacksmith to work crafting

	/// <summary>
	/// Bonuses are zeroed by DisableAll when the body goes back to the pool; Combat_Bonus and
	/// Armour_Bonus enter the damage roll in AttackResult and AttackToEnemy.
	/// </summary>
	public int HP_Bonus;
	public int Speed_Bonus;
	public int Armour_Bonus;
	public int Leadership_Bonus;
	public int Combat_Bonus;
	public int Farming_Bonus;
	public int Fishing_Bonus;
	public int Gathering_Bonus;
	public int Mining_Bonus;
	public int Trading_Bonus;
	public int Crafting_Bonus;

	bool working;
	float workedtime;

	public System.DateTime startWorkingTime;
	public System.DateTime startSpareTime;
	public System.DateTime startSpareDestinationTime;

	public bool isEnemy;
	public bool playerControl;
	public bool autoMoving;
	public bool autoPath;
	public bool goingToSpareDestination;
	/// <summary>
	/// -1 means no spare destination; StopSpareBehaviour puts it back to -1.
	/// </summary>
	public int ActualSpareDestination = -1;

	public bool Attacking;
	public bool ChasingTarget;
	public bool TargetReached;
	public bool Fighting;

	public bool combatAttitude;

	public int WeaponType;
	public CitizenStats combat_target;
	public GameObject weapon;
	public GameObject shield;

	public bool ProjectileWeapon;
	/// <summary>
	/// Replaced in Start by the PoolingSystem on this object when ProjectileWeapon is set;
	/// ArrowShot draws arrows and fireballs from it.
	/// </summary>
	private PoolingSystem quiver = new PoolingSystem();

	public GameObject EnemyPositionParticles;
	public GameObject Marker;

	public int sK1Id;
	public int sK2Id;
	public int sK3Id;
	public int sK4Id;

	public SkillStats Sk1;
	public SkillStats Sk2;
	public SkillStats Sk3;
	public SkillStats Sk4;

	public Vector3 autoDestination = Vector3.zero;

	public bool spareAnimationPlaying;

	YieldInstruction waitforFixed = new WaitForFixedUpdate();
	public float dieAnimationInterval = 5;
	/// <summary>
	/// Start puts this object's agent here, and Stop switches it to the mount's agent while
	/// Mounted, so CalmDown and the animation-event stop and resume act on whichever agent Stop
	/// chose last.
	/// </summary>
	UnityEngine.AI.NavMeshAgent agent = new UnityEngine.AI.NavMeshAgent();

	public int workShift;
	public bool talking;
	public bool GoingToWork;

	/// <summary>
	/// Upper limit for Eat, UsePotion and Heal, and the value Revive restores; it is only assigned
	/// through SetMaxHP.
	/// </summary>
	int MaxHP;

	public bool Mounted;
	public GameObject ActualMount;
	public float Combat_Distance = 3;

	public Animator myanimator;

	public BehaviorTree spareBehavoiur;
	public BehaviorTree workBehavoiur;
	public BehaviorTree combatBehavoiur;

	float eatInterval;
	public bool playingAutoAnimation;
	/// <summary>
	/// Where Stealingresources sends a raider: the first child of the citizen controller's
	/// DestinationArray.
	/// </summary>
	Vector3 stealdestination = Vector3.zero;


	public int Id
	{
		get
		{
			return id;
		} 
		set
		{
			id = value;
		}
	}


	public string Name
	{
		get
		{
			return name;
		} 
		set
		{
			name = value;
		}
	}

	public string Race
	{
		get
		{
			return race;
		} 
		set
		{
			race = value;
		}
	}

	public string Kind
	{
		get
		{
			return kind;
		} 
		set
		{
			kind = value;
		}
	}


	public int Level
	{
		get
		{
			return level;
		} 
		set
		{
			level = value;
		}
	}

	public int HouseBuilding
	{
		get
		{
			return houseBuilding;
		} 
		set
		{
			houseBuilding = value;
		}
	}

	public int WorkBuilding
	{
		get
		{
			return workBuilding;
		} 
		set
		{
			workBuilding = value;
		}
	}

	public int HP
	{
		get
		{
			return hP;
		} 
		set
		{
			hP = value;
		}
	}

	public int Hunger
	{
		get
		{
			return hunger;
		} 
		set
		{
			hunger = value;
		}
	}

	public int Happiness
	{
		get
		{
			return happiness;
		} 
		set
		{
			happiness = value;
		}
	}

	public int Leadership
	{
		get
		{
			return leadership;
		} 
		set
		{
			leadership = value;
		}
	}

	public int Combat
	{
		get
		{
			return combat;
		} 
		set
		{
			combat = value;
		}
	}

	public int Farming
	{
		get
		{
			return farming;
		} 
		set
		{
			farming = value;
		}
	}

	public int Gathering
	{
		get
		{
			return gathering;
		} 
		set
		{
			gathering = value;
		}
	}

	public int Mining
	{
		get
		{
			return mining;
		} 
		set
		{
			mining = value;
		}
	}

	public int Fishing
	{
		get
		{
			return fishing;
		} 
		set
		{
			fishing = value;
		}
	}

	public int Trade
	{
		get
		{
			return trade;
		} 
		set
		{
			trade = value;
		}
	}

	public int Craft
	{
		get
		{
			return craft;
		} 
		set
		{
			craft = value;
		}
	}

	public bool Working
	{
		get
		{
			return working;
		} 
		set
		{
			working = value;
		}
	}


	public float Workedtime
	{
		get
		{
			return workedtime;
		} 
		set
		{
			workedtime = value;
		}
	}

	// Use this for initialization
	void Start ()
	{
		// An object named CitizenController gets only its agent and the started flag; every other
		// unit also gets its animator, the meal timer and its behaviours.
		agent = GetComponent<UnityEngine.AI.NavMeshAgent> ();

		if (gameObject.name!="CitizenController") {
			myanimator = GetComponent<Animator> ();
			StartCoroutine (EatTimer ());

			if (ProjectileWeapon) {
				quiver = GetComponent<PoolingSystem> ();
			}
			StartBehaviour ();
		}
		// Set last because Unity calls OnEnable before the first Start; the flag keeps that first
		// OnEnable from launching a second meal timer and a second behaviour start.
		started = true;
	}

	bool started;

	// A citizen's body that the pool hands out again gets no second Start, so its meals and its
	// behaviour start again here.
	void OnEnable ()
	{
		if (started && !isEnemy && gameObject.name!="CitizenController") {
			StartCoroutine (EatTimer ());
			StartBehaviour ();
		}
	}

	void OnApplicationQuit ()
	{
		// Enemies are not written back; citizens push their current state to the citizen
		// controller when the application quits.
		if(!isEnemy)
			GameController.Instance.citizControl.UpdateCitizenInfo (this);
	}

	public void StartBehaviour(){
		// Citizens switch on their work behaviour after a delay; enemies only show their minimap
		// marker, at once.
		if (!isEnemy) {
			StartCoroutine (EnableBehaviours ());
		} else {
			Marker.SetActive (true);
		}
	}

	IEnumerator EnableBehaviours(){
		// The work tree and the weapon type reach the animator seven seconds after the call, not
		// at once.
		yield return new WaitForSeconds (7);
		if (Marker != null) {
			Marker.SetActive (true);
		}
		workBehavoiur.enabled = true;
		myanimator.SetInteger("WeaponType",WeaponType);
	}

	IEnumerator SkillInitialize(){
		// Loads the four skill objects named by sK1Id to sK4Id in the data manager's skills list,
		// parents each to this unit at its position, lets the SkillManager load class skills, and
		// only then initializes all four with the current Level.
		yield return new WaitForSeconds (3);
		var skill1object = GameController.Instance.loader.LoadSkill (GameController.Instance.dM.skills [sK1Id].Name);
		skill1object.transform.SetParent (transform);
		skill1object.transform.position = transform.position;
		Sk1=skill1object.GetComponent<SkillStats> ();

		var skill2object = GameController.Instance.loader.LoadSkill (GameController.Instance.dM.skills [sK2Id].Name);
		skill2object.transform.SetParent (transform);
		skill2object.transform.position = transform.position;
		Sk2=skill2object.GetComponent<SkillStats> ();

		var skill3object = GameController.Instance.loader.LoadSkill (GameController.Instance.dM.skills [sK3Id].Name);
		skill3object.transform.SetParent (transform);
		skill3object.transform.position = transform.position;
		Sk3=skill3object.GetComponent<SkillStats> ();

		var skill4object = GameController.Instance.loader.LoadSkill (GameController.Instance.dM.skills [sK4Id].Name);
		skill4object.transform.SetParent (transform);
		skill4object.transform.position = transform.position;
		Sk4=skill4object.GetComponent<SkillStats> ();

		GameController.Instance.citizControl.GetComponent<SkillManager> ().LoadCitizenClassSkills (this);

		Sk1.Initialize (Level,this);
		Sk2.Initialize (Level,this);
		Sk3.Initialize (Level,this);
		Sk4.Initialize (Level,this);
	}

	IEnumerator BeginAutoBehaviour(){
		// After 30 seconds, control goes back to the AI unless the unit is talking, running, or
		// still the selected citizen.
		yield return new WaitForSeconds (30);
		if (!talking && !myanimator.GetBool ("Run") && GameController.Instance.citizControl.SelectedCitizen != this) {
			playerControl = false;	
		}

		if (!playerControl) {
			if (!Fighting || !combatAttitude) {
				// Random.Range with int bounds excludes the top, so rand is 0 or 1: an even chance
				// of idling, and a unit whose WorkBuilding is 0 always idles rather than going to
				// work.
				int rand=Random.Range (0,2);
				if (rand==0 || WorkBuilding == 0) {
					autoMoving = true;
					spareBehavoiur.enabled = true;
				} else {
					GameController.Instance.citizControl.CitizenGoToWork (GameController.Instance.buildingControl.GetBuildingById (WorkBuilding).gameObject,this);
				}
			}
		}
	}

	public void SetMaxHP(int n){
		MaxHP = n;
	}

	public int GetMaxHP(){
		return MaxHP;
	}

	public void AutoStop(){
		// Stop is started by name rather than by IEnumerator, so StopCoroutine with the same
		// string can end it; a unit under player control also gets the 30-second return to
		// autonomy.
		if(!Mounted)
			myanimator.SetBool ("Run", true);
		myanimator.SetBool ("Talk", false);
		StartCoroutine ("Stop");
		if (playerControl) {
			StartCoroutine (BeginAutoBehaviour ());
		}
	}

	public IEnumerator Stop(){
		// Polls until the moving agent, the mount's while Mounted, is within 2 units of its
		// destination, then stops the run animation or the mount. Each pass waits 0.1 s, abandons
		// the order if the path has become invalid, waits another 0.3 s, quits early if HP is 0 or
		// less, and holds the agent still while attacking or while a skill plays.
		if (Mounted) {
			agent = ActualMount.GetComponent<UnityEngine.AI.NavMeshAgent> ();
		} else {
			agent = GetComponent<UnityEngine.AI.NavMeshAgent> ();
		}
		while (Vector3.Distance (agent.transform.position, agent.destination) > 2) {
			yield return new WaitForSeconds (0.1f);
			// An invalid path ends the walk where the unit stands; the user is warned only while
			// citizen-command input is active.
			if (agent.path.status==UnityEngine.AI.NavMeshPathStatus.PathInvalid) {
				Debug.Log ("Reseting path for " + name + " because pathstatus is "+agent.path.status.ToString());
				if (agent.isOnNavMesh) {
					agent.ResetPath ();
				}

				if (!Mounted) {
					myanimator.SetBool ("Run", false);
				} else {
					MountStop ();
					yield return new WaitForSeconds (0.2f);
					// The short wait lets the mount halt before the rider is snapped onto its
					// first child.
					transform.position = ActualMount.transform.GetChild (0).position;
				}
				if (GameController.Instance.inputControl.GetCitizenComand ()) {
					GameController.Instance.uIC.AdviseToUser (GameController.Instance.textManager.GetTextFromEnum (Text_Enums.CITIZEN_INVALID_DESTINATION));
				}
				yield break;
			}
			yield return new WaitForSeconds (0.3f);
			if (HP <= 0) {
				yield break;
			}

			if (Attacking|| myanimator.GetBool("SkillActive")) {
				agent.isStopped = true;
			}else if (!Working) {
				agent.isStopped = false;
			}

		}

		if (!Mounted) {
			myanimator.SetBool ("Run", false);
		} else {
			MountStop ();
			yield return new WaitForSeconds (0.2f);
			transform.position = ActualMount.transform.GetChild (0).position;
		}
		if (HP > 0) {
			agent.ResetPath (); //Sin esto se para pero no notifica que ha llegado a destino
			// Arrival of the selected citizen also hides the destination marker and hands it back
			// from player control.
			if (this == GameController.Instance.citizControl.SelectedCitizen) {
				GameController.Instance.citizControl.DestinationParticles.SetActive (false);
				playerControl = false;
			}
		}
	}

	IEnumerator EatTimer(){
		// Reads EatInterval anew each cycle, so a changed interval applies from the next meal; it
		// loops by starting a fresh copy of itself after each Eat. For enemies it does nothing.
		if (!isEnemy) {
			eatInterval = GameController.Instance.citizControl.EatInterval;
			yield return new WaitForSeconds (eatInterval);
			Eat ();
			StartCoroutine (EatTimer ());

		}
		yield return null;
	}

	public void Eat(){//Saber cuando tiene hambre
		// With food, one unit is spent; example: HP 49 of MaxHP 50 becomes 50 and Hunger rises by
		// one if below 100. At full HP neither changes. Without food Hunger drops by one, and
		// below 50 happiness drops too.
		if (GameController.Instance.kingdomControl.Food > 0) {
			GameController.Instance.kingdomControl.SpendResource (KingdomField.Food, 1, false);
			if (HP < MaxHP) {
				HP++;
				if (Hunger < 100) {
					Hunger++;
				}
			}
		} else {
			Hunger--;
			if (Hunger < 50) {
				happiness--;
			}
		}
		// Only the exact value 0 starts Starving, and only on an active object, since Unity cannot
		// start a coroutine on an inactive one.
		if (Hunger == 0 && gameObject.activeSelf) {
			StartCoroutine (Starving ());
		}
		if (GameController.Instance.citizControl.SelectedCitizen == this) {
			GameController.Instance.uIC.UpdateMiniIcons ();
		}
	}

	IEnumerator Starving(){ //si no come se muere antes
		// Each starvingInterval costs 1 HP while Hunger stays at 0 or below, where it keeps falling
		// without food. Eating raises it again and ends the loop once it is above 0.
		while (Hunger <= 0) {
			yield return new WaitForSeconds (GameController.Instance.citizControl.starvingInterval);
			HP--;
			if (HP <= 0) {
				DieNow ();
				break;
			}
		}
	}

	/// <summary>
	/// Guards DieNow so that several killing blows start Die only once; Revive and DisableAll clear
	/// it.
	/// </summary>
	bool dieprocess;

	public void DieNow(){ //this function starts die coroutine and disable some elements that we need disable before coroutine
		if (!dieprocess) {
			dieprocess = true;
			// Enemies leave EnemyList at once, before the death animation, so GetCombatTarget
			// stops picking them.
			if (isEnemy&&GameController.Instance.enemyControl.EnemyList.Contains (this)) {
				GameController.Instance.enemyControl.EnemyList.Remove (this);
			}
			StartCoroutine (Die ());
			// Pending Attack, Skill and Hit triggers are cleared so none fires during the death
			// animation.
			myanimator.ResetTrigger ("Attack");
			myanimator.ResetTrigger ("Skill");
			myanimator.ResetTrigger ("Hit");
			myanimator.SetBool ("Fighting", false);
		}
	}

	public IEnumerator Die(){
		// Turns off the combat tree, then handles citizen and enemy bookkeeping separately. A unit
		// that is not working plays the Die animation and, dieAnimationInterval minus 0.5 seconds
		// later, gets death particles from the pool; with the default 5 that is 4.5 s plus a
		// further 0.5 s.
		combatBehavoiur.enabled = false;
		if (!isEnemy) {
			workBehavoiur.enabled = false;
			GameController.Instance.citizControl.CitizenDie (this);
			if (id != 1) {//main citizen die, not reduce resources
				GameController.Instance.kingdomControl.CitizenDeath ();
				if (this == GameController.Instance.citizControl.SelectedCitizen) {
					// The dying selected citizen also loses its collider and agent, and the
					// command buttons, command input and selection particles are switched off.
					GetComponent<CapsuleCollider> ().enabled = false;
					GetComponent<UnityEngine.AI.NavMeshAgent> ().enabled = false;
					GameController.Instance.uIC.HideCitizenButtons ();
					GameController.Instance.inputControl.CitizenComand (false);
					GameController.Instance.citizControl.SelectionParticles.SetActive (false);
				}
			}
		} else {
			GetComponent<CapsuleCollider> ().enabled = false;
			GetComponent<UnityEngine.AI.NavMeshAgent> ().enabled = false;
			GameController.Instance.enemyControl.EnemyDown (this);
			GameController.Instance.kingdomControl.DefeatedEnemies++;
			GameController.Instance.kingdomControl.UpdateKingdomStorage ();
			EnemyPositionParticles.SetActive (false);
		}
		if (!working) {
			myanimator.SetBool ("Die", true);
			yield return new WaitForSeconds (dieAnimationInterval - 0.5f);
			GameObject particles;
			if (!isEnemy) {
				particles = GameController.Instance.citizControl.DeathParticles.InstantiateAPS ("DeathParticles1");
			} else {
				particles = GameController.Instance.citizControl.EnemyDeathParticles.InstantiateAPS ("EnemyDeath");
			}
			// Particles are laid flat with a 90-degree X rotation and placed 2 units above the
			// body.
			particles.transform.rotation = Quaternion.Euler (new Vector3 (90, 0, 0));
			particles.transform.position = transform.position + Vector3.up * 2;
			particles.SetActive (true);
			yield return new WaitForSeconds (0.5f);
		}
		// Id 1 skips this step, so its body stays active with its marker; every other unit leaves
		// the minimap and is pooled through DisableAll.
		if (id != 1) {
			GameController.Instance.uIC.Minimap.GetComponent<MinimapDisplay> ().RemoveLocation (Marker.GetComponent<Location> ());
			Marker.SetActive (false);
			DisableAll ();
		}
	}

	public void Revive(){
		// Restores full HP and clears the die guard and the Die animation; while the kingdom is
		// under attack the unit rejoins the fight with its combat tree on.
		HP = GetMaxHP ();
		dieprocess = false;
		myanimator.SetBool ("Die", false);
		if (GameController.Instance.enemyControl.kingdomUnderAttack) {
			myanimator.SetBool ("Fighting", true); 
			Fighting = true;
			Attacking = false;
			combatBehavoiur.enabled = true;
		}
		if (!isEnemy) {
			workBehavoiur.enabled = true;
		}
		GameController.Instance.inputControl.ActivateMenu (false);
	}

	public void StartTalk(CitizenStats cs){
		StartCoroutine (Talk (cs));
	}

	public IEnumerator Talk(CitizenStats target){
		// Walks to the target using a local agent, polling every 0.1 s until within 3 units, then
		// turns both to face each other and starts the conversation.
		UnityEngine.AI.NavMeshAgent agent = GetComponent<UnityEngine.AI.NavMeshAgent> ();
		agent.SetDestination (target.transform.position);
		GetComponent<Animator> ().SetBool ("Run", true);
		while (Vector3.Distance (agent.transform.position, agent.destination) > 3) {
			yield return new WaitForSeconds (0.1f);
		}
		agent.ResetPath ();
		GetComponent<Animator> ().SetBool ("Run", false);
		transform.LookAt (target.transform.position+Vector3.up);
		target.transform.LookAt (transform.position+Vector3.up);
		SetTalkAnimation (target);
	}

	public void SetTalkAnimation(CitizenStats cs){
		StartCoroutine (KeepTalking (cs));
	}

	IEnumerator KeepTalking(CitizenStats cs){
		// After a short random pause both animators enter Talk and both talking flags go up. Each
		// round waits 6 to 10 seconds, picks new TalkType steps for each speaker and adds 10 to
		// talkduration, so the loop runs at most 12 rounds; it ends sooner once either flag is
		// cleared, and StopTalk then resets both.
		yield return new WaitForSeconds (Random.Range (0.7f, 1.5f));
		myanimator.SetBool ("Talk", true);
		cs.GetComponent<Animator> ().SetBool ("Talk", true);
		cs.talking = true;
		talking = true;
		float talkduration = 0;
		while (talkduration < 120 && (talking && cs.talking)) {//Talks last 2 minutes maximum. Citizens decides to stop this talk
			if (!talking) {
				Debug.Log("33");
				StopTalk (this);
				StopTalk (cs);
				yield break;
			}
			yield return new  WaitForSeconds (Random.Range (6f, 10f));
			myanimator.SetFloat ("TalkType", RoundAnimationFloat (Random.Range (0f, 1f)));
			yield return new WaitForEndOfFrame ();
			cs.GetComponent<Animator> ().SetFloat ("TalkType", RoundAnimationFloat (Random.Range (0f, 1f)));
			talkduration += 10;
		}
		StopTalk(this);
		StopTalk(cs);
	}

	void StopTalk(CitizenStats cs){
		// Clears both units' flags and Talk animations, whichever partner is passed.
		cs.talking = false;
		talking = false;
		cs.GetComponent<Animator> ().SetBool ("Talk", false);
		myanimator.SetBool ("Talk", false);
	}

	float RoundAnimationFloat(float f){
		// Snaps a random 0..1 value to steps of the TalkType blend: for example 0.55 gives 0.4,
		// 0.85 gives 0.8 and 0.95 gives 1.
		if (f < 0.2f) {
			f = 0;
		} else if (f > 0.2f && f < 0.4f) {
			f = 0.2f;
		} else if (f > 0.4f && f < 0.6f) {
			f = 0.4f;
		} else if (f > 0.6f && f < 0.8f) {
			f = 0.6f;
		} else if (f > 0.8f && f < 0.9f) {
			f = 0.8f;
		} else {
			f = 1;
		}
		return f;
	}

	public void Mount(GameObject mount){
		StartCoroutine (AnimalMount (mount));
	}

	public IEnumerator AnimalMount(GameObject mount){
		// Walks up with AutoStop, waits until within 0.7 units of the agent's destination, then
		// switches the agent off so navigation does not act on the climb. The rider moves at 2
		// units per second toward the mount's first child until within 0.1 of its height, faces
		// the second child, and MountRide takes over.
		UnityEngine.AI.NavMeshAgent agent = GetComponent<UnityEngine.AI.NavMeshAgent> ();
		AutoStop ();
		while (Vector3.Distance (agent.transform.position, agent.destination) > 0.7f) {
			yield return new WaitForSeconds (0.1f);
		}

		Mounted = true;
		ActualMount = mount;

		transform.LookAt (ActualMount.transform.position);
		myanimator.SetBool ("Mount", true);
		float high = mount.transform.GetChild (0).transform.position.y;
		GetComponent<UnityEngine.AI.NavMeshAgent> ().enabled = false;
		while (transform.position.y < high - 0.1f) {
			float step = 2 * Time.deltaTime;
			transform.position = Vector3.MoveTowards (transform.position, mount.transform.GetChild (0).transform.position, step);
			yield return new WaitForEndOfFrame ();
		}
		transform.LookAt (mount.transform.GetChild (1).transform.position);
		yield return new WaitForEndOfFrame ();
		StartCoroutine (MountRide ());
	}

	IEnumerator MountRide(){
		// Each frame pins the rider to the mount's first child and faces its second child; it ends
		// when Dismount clears Mounted.
		yield return new WaitForEndOfFrame ();
		while (Mounted) {
			transform.position = ActualMount.transform.GetChild (0).position;
			transform.LookAt (ActualMount.transform.GetChild(1).position);
			yield return new WaitForEndOfFrame ();
		}
	}

	public void Dismount(){
		StartCoroutine (AnimalDisount (ActualMount));
	}

	public IEnumerator AnimalDisount(GameObject mount){
		// Clearing Mounted first ends the MountRide loop. The rider is turned to face its own
		// left, set down at the mount's third child, and a frame later gets its agent back; the
		// mount is hidden and marked free for reuse.
		Mounted = false;
		ActualMount = null;
		myanimator.SetBool ("Mount", false);
		transform.LookAt (transform.position+transform.right*-1);
		transform.position = mount.transform.GetChild (2).transform.position;
		yield return new WaitForEndOfFrame ();
		GetComponent<UnityEngine.AI.NavMeshAgent> ().enabled = true;
		mount.SetActive (false);
		mount.GetComponent<MountStats> ().Used = false;
	}

	public void MountGo(Vector3 position){
		// Hides the mount's last child, sends the mount's own agent to the position and sets both
		// ride animations; MountStop undoes the animations and shows that child again.
		ActualMount.transform.GetChild (ActualMount.transform.childCount - 1).gameObject.SetActive (false);
		ActualMount.GetComponent<UnityEngine.AI.NavMeshAgent> ().SetDestination (position);
		ActualMount.GetComponent<Animator> ().SetFloat ("Speed_f", 1);
		myanimator.SetBool ("FastRide", true);
	}

	public void MountStop(){
		if (ActualMount != null) {
			ActualMount.GetComponent<Animator> ().SetFloat ("Speed_f", 0);
			myanimator.SetBool ("FastRide", false); 
			ActualMount.transform.GetChild (ActualMount.transform.childCount - 1).gameObject.SetActive (true);
		}
	}

	//Items. To complete with items improves
	public void UsePotion(){
		// Example: HP 90 of MaxHP 100 goes to 115 and is clamped to 100. Nothing happens without a
		// potion in stock.
		if (GameController.Instance.kingdomControl.Potions > 0) {
			GameController.Instance.kingdomControl.SpendResource (KingdomField.Potions, 1, true);
			HP += 25; //mas tarde creciara por nivel
			if (HP > MaxHP) {
				HP = MaxHP;
			}
		}
	}

	public void UseBeer(){
		if (GameController.Instance.kingdomControl.Beer > 0) {
			GameController.Instance.kingdomControl.SpendResource (KingdomField.Beer, 1, true);
			Happiness += 5; //mas tarde creciara por nivel
			if (Happiness > 100) {
				Happiness = 100;
			}
		}
	}

	public void UseMushroom(){
		if (GameController.Instance.kingdomControl.Mushrooms > 0) {
			GameController.Instance.kingdomControl.SpendResource (KingdomField.Mushrooms, 1, true);
			// Int bounds exclude the top, so the change is -15 to 14, and Happiness is clamped to
			// 0..100.
			int rand = UnityEngine.Random.Range (-15, 15);
			Happiness += rand;
			if (Happiness > 100) {
				Happiness = 100;
			} else if (Happiness < 0) {
				Happiness = 0;
			}
		}
	}

	/* Custom behaviour functions*/
	public void StopSpareBehaviour(){
		// Ends idle roaming entirely: autoMoving off, no destination index, spare animation reset.
		autoMoving = false;
		autoPath = false;
		ActualSpareDestination = -1;
		goingToSpareDestination = false;
		myanimator.SetInteger ("SpareOption", 0);
		myanimator.SetBool ("SpareTime", false);
	}

	public void ChangeSpareDestination(){
		// Unlike StopSpareBehaviour, autoMoving stays on and autoDestination is cleared to zero,
		// so roaming continues toward a new point.
		autoMoving = true;
		autoPath = false;
		autoDestination = Vector3.zero;
		goingToSpareDestination = false;
		myanimator.SetInteger ("SpareOption", 0);
		myanimator.SetBool ("SpareTime", false);
	}

	public void PlaySpareAnimation(){
		playingAutoAnimation = true;
		myanimator.SetBool ("SpareTime", true);
		// SpareOption is 1 to 4; after 30 s AutoStopAnimation sets it back to 0 and clears
		// playingAutoAnimation, while SpareTime stays set until one of the spare helpers above
		// clears it.
		myanimator.SetInteger ("SpareOption", Random.Range (1, 5));
		StartCoroutine (AutoStopAnimation ());
	}

	IEnumerator AutoStopAnimation(){
		yield return new WaitForSeconds (30);
		myanimator.SetInteger ("SpareOption", 0);
		playingAutoAnimation = false;
	}



	/* Combat functions */

	public void Alert(){
		// A working unit with a combat attitude leaves its building first; every unit still
		// switches to the fighting state.
		if (Working && combatAttitude) {
			GameController.Instance.citizControl.SingleCitizenExitBuilding (this);
		}
		myanimator.SetBool ("Fighting", true);
		myanimator.SetInteger ("WeaponType", WeaponType);
		// The Bow flag is set only for projectile units with WeaponType 2; other projectile units
		// keep their plain weapon type.
		if (ProjectileWeapon && WeaponType == 2) {
			myanimator.SetBool ("Bow", true);
		}
		Fighting = true;
		ChasingTarget = false;
		TargetReached = false;
		combatBehavoiur.enabled = true;
	}

	public void CalmDown(){
		myanimator.SetBool ("Fighting", false);
		ChasingTarget = false;
		TargetReached = false;
		Attacking = false;
		Fighting = false;
		combatBehavoiur.enabled = false;
		// Guarded because ResetPath needs an agent placed on the NavMesh.
		if (agent.isOnNavMesh) {
			agent.ResetPath ();
		}
	}

	public void ChangeAttitude(){
		combatAttitude = !combatAttitude;
		// Switching to a combat attitude during a fight pulls the unit out of its building.
		if (combatAttitude&&Fighting) {
			GameController.Instance.citizControl.SingleCitizenExitBuilding (this);
		}
		GameController.Instance.uIC.ChangeAttitudeIcon ();
	}

	public void GetCombatTarget(){
		// Citizens pick a random living enemy from EnemyList, trying up to 50 extra rolls to avoid
		// the current target's Id; a missing or dead pick starts the search again. An empty list
		// calms all citizens, and enemies instead look for a citizen over several frames.
		TargetReached = false;
		ChasingTarget = false;
		Attacking = false;
		int rand = 0;
		int safety = 0;
		if (!isEnemy) {
			int numberOfEnemies = GameController.Instance.enemyControl.EnemyList.Count;
			if (numberOfEnemies > 0) {
				rand = Random.Range (0, GameController.Instance.enemyControl.EnemyList.Count);
				if (combat_target) {
					while (combat_target.Id == GameController.Instance.enemyControl.EnemyList [rand].Id) {
						rand = Random.Range (0, GameController.Instance.enemyControl.EnemyList.Count);
						safety++;
						if (safety > 50) {
							break;
						}
					}
				}
				if (GameController.Instance.enemyControl.EnemyList [rand] && GameController.Instance.enemyControl.EnemyList [rand].HP > 0) {
					combat_target = GameController.Instance.enemyControl.EnemyList [rand];
				} else {
					GetCombatTarget ();
				}
			} else {
				GameController.Instance.citizControl.GeneralCalm ();
			}
		} else {
			StartCoroutine (WaitForCitizenToAttack ());
		}
	}

	CitizenStats newTarget;

	public bool SelectingTarget;
	IEnumerator WaitForCitizenToAttack(){
		// Only one search runs at a time. Each frame it asks for a citizen with a random id from 0
		// to CitizenList.Count and accepts one that exists, is not working and is alive, turning
		// the combat tree back on; after 100 failed picks it turns to stealing gold instead, and
		// Stealingresources clears SelectingTarget.
		if (!SelectingTarget) {
			SelectingTarget = true;
			combatBehavoiur.enabled = false;
			int failedPicks = 0;
			while (true) {
				newTarget = GameController.Instance.citizControl.GetCitizenById (Random.Range (0, GameController.Instance.citizControl.CitizenList.Count + 1));
				if (newTarget != null && !newTarget.Working && newTarget.HP > 0) {
					combat_target = newTarget;
					SelectingTarget = false;
					combatBehavoiur.enabled = true;
					yield break;
				}
				failedPicks++;
				if (failedPicks >= 100) {
					combatBehavoiur.enabled = false;
					StealKingdomGold (); //Enemy attacks directly the kingdom
					yield break;
				}
				yield return new WaitForEndOfFrame ();
			}
		}
		yield return new WaitForEndOfFrame ();
	}


	public void Attack(){
		// Makes the target fight back unless it has already reached a target of its own, then
		// attacks if the target is alive or looks for another target if not.
		if (!combat_target.TargetReached) { //No tengo la orden del target de volverme el enemigo
			combat_target.combat_target = this;
		}
		if (combat_target.HP > 0) {
			transform.LookAt (combat_target.transform.position);
			if (ProjectileWeapon) {
				// BowAttack runs to its first check before Attacking is set below, so if Attacking
				// was false it waits at least one frame.
				StartCoroutine (BowAttack ());
			}else{
				// RoundFloat snaps the random value to one of three blend values: 0, 0.5 or 1.
				myanimator.SetFloat ("One_Hand_Attack", RoundFloat (Random.Range (0f, 1f)));
				myanimator.SetTrigger ("Attack");
			}
			Attacking = true;
		} else {
			GetCombatTarget ();
		}
	}

	IEnumerator BowAttack(){
		// Waits until the unit has stopped running and is marked as attacking, then two more
		// frames before the Attack trigger.
		transform.LookAt (combat_target.transform.position);
		while (myanimator.GetBool("Run")||!Attacking) {
			yield return new WaitForEndOfFrame ();
		}
		yield return null;
		yield return null;
		myanimator.SetTrigger ("Attack");
	}

	public void AttackResult(){//funcion whit animation event,attack result of my citizen
		if (combat_target != null) {
			if (combat_target.HP > 0) {
				// Each side rolls 0 to 99. Example: Combat 40, roll 70, bonus 5 gives 115; target
				// Combat 30, roll 20, no combat bonus, armour 10 gives 60; (115 - 60) / 5 = 11.
				// Integer division truncates toward zero.
				int damage = (Combat+Random.Range (0, 100)+Combat_Bonus - (combat_target.Combat+Random.Range (0, 100)+combat_target.Combat_Bonus+combat_target.Armour_Bonus))/5;
				if (damage > 0 && damage < combat_target.HP) {
					GameController.Instance.citizControl.DamageNumbers (damage.ToString (), combat_target.transform);
					combat_target.GetHit (damage);
				} else if (damage >= combat_target.HP) {
					GameController.Instance.citizControl.DamageNumbers (damage.ToString (), combat_target.transform);
					combat_target.GetHit (damage);
					GetCombatTarget ();
				} else {
					Miss ();
				}
			} else {
				GetCombatTarget ();
			}
		}
	}

	public void AttackToEnemy(CitizenStats enemy){
		if (enemy != null && enemy.HP > 0) {
			// The formula matches AttackResult. A result above 0 is applied; 0 or less shows a miss.
			int damage = (Combat+Random.Range (0, 100)+Combat_Bonus - (enemy.Combat+Random.Range (0, 100)+enemy.Combat_Bonus+enemy.Armour_Bonus))/5;
			if (damage > 0) {
				GameController.Instance.citizControl.DamageNumbers (damage.ToString (), enemy.transform);
				enemy.GetHit (damage);
			} else {
				GameController.Instance.citizControl.textManager.Add ("MISS", enemy.transform, "Miss");
			}
		}
	}

	//Use animation arrowshot to instantite on the bow
	GameObject arrow;

	public void ArrowShot(){
		// WeaponType 2 draws an Arrow, any other type a Fireball, spawned at the weapon's first
		// child. The target is set a frame later in ArrowSettings through the shared arrow field,
		// which refers to the last projectile shot.
		if (combat_target != null) {
			if (WeaponType == 2) {
				arrow = quiver.InstantiateAPS ("Arrow", weapon.transform.GetChild (0).position, weapon.transform.GetChild (0).rotation);
			} else {
				arrow = quiver.InstantiateAPS ("Fireball", weapon.transform.GetChild (0).position, weapon.transform.GetChild (0).rotation);
			}
			arrow.GetComponent<Arrow> ().Owner = this;
			arrow.GetComponent<Arrow> ().target = null;
			StartCoroutine (ArrowSettings ());
		}
	}

	IEnumerator ArrowSettings(){
		yield return null;
		arrow.GetComponent<Arrow> ().target = combat_target.gameObject;
		yield return null;
		// Aimed 1 unit above the target's first child; arrows get an upward share in their impulse
		// and so arc, fireballs fly straight along their forward.
		arrow.transform.LookAt (combat_target.transform.GetChild (0).position + Vector3.up);
		if (arrow.name.Contains ("Arrow")) {
			arrow.GetComponent<Rigidbody> ().AddForce ((Vector3.up * 0.3f) + (arrow.transform.forward * 0.5f), ForceMode.Impulse);
		} else {
			arrow.GetComponent<Rigidbody> ().AddForce ((arrow.transform.forward * 0.3f), ForceMode.Impulse);
		}
	}

	//This is called on animation. Dont sincronice attacks with low speed
	public void EndAttack(){
		StartCoroutine (WaitForNextAttack ());
	}

	IEnumerator WaitForNextAttack(){
		// Attacking stays true for 2 more seconds, during which Stop keeps the agent halted and
		// GetHit skips the Hit trigger.
		yield return new WaitForSeconds (2);
		Attacking = false;
	}

	public void GetHit(int damage){
		// Units already at 0 HP ignore hits. Example: HP 10 and damage 12 give -2, clamped to 0,
		// and DieNow runs. A survivor gets its combat tree turned on, which also ends an enemy's
		// gold stealing.
		if (HP >= 1) {
			HP = HP - damage;
			if (HP <= 0) {
				HP = 0;
				DieNow ();
			} else {
				if (GameController.Instance.citizControl.SelectedCitizen == this) {
					GameController.Instance.uIC.UpdateMiniIcons ();
				}
				if (!Attacking) { // it makes prob. an error when you are attacking
					myanimator.SetTrigger ("Hit");
				}
				if (!combatBehavoiur.enabled) {
					combatBehavoiur.enabled = true;
				}
			}
		}
	}

	public void GetHitNoAnimation(int damage, bool animation){
		// Subtracts only: no clamp at 0, no DieNow call and no animator change.
		HP = HP - damage;
	}

	public void Miss(){
		GameController.Instance.citizControl.textManager.Add ("MISS", combat_target.transform, "Miss");
	}

	public void Heal(int amount){
		// Clamped at MaxHP; example: HP 95, MaxHP 100 and Heal(20) give 100.
		HP += amount;
		if (HP > MaxHP) {
			HP = MaxHP;
		}
		if (GameController.Instance.citizControl.SelectedCitizen == this) {
			GameController.Instance.uIC.UpdateMiniIcons ();
		}
	}

	public void ChaseTarget(CitizenStats target){
		ChasingTarget = true;
		TargetReached = false;
		// The walk goes to combat_target's position at this moment, not to a moving point.
		GameController.Instance.citizControl.CitizenToDestination (this, combat_target.transform.position);
	}

	public void ReachTarget(){
		ChasingTarget = false;
		TargetReached = true;
		Fighting = true;
	}

	public void DrawWeapon(){
		weapon.SetActive (true);
		myanimator.SetBool ("DrawnWeapon", true);
	}

	public void SeatheWeapon(){
		weapon.SetActive (false);
		myanimator.SetBool ("DrawnWeapon", false);
	}

	bool RBP_Active;
	public void RunBetweenPaths(Vector3 v){
		// Ignored while a previous nudge runs. The unit slides toward v at 1 unit per second while
		// the agent's path is still pending, then for one more second.
		if (!RBP_Active) {
			StartCoroutine (RBP (v));
		}
	}

	IEnumerator RBP(Vector3 v){
		RBP_Active = true;
		UnityEngine.AI.NavMeshAgent agent = GetComponent<UnityEngine.AI.NavMeshAgent> ();
		transform.position = Vector3.MoveTowards (transform.position, v, Time.deltaTime);
		bool pathreset = false;
		transform.LookAt (v);
		float elapsed = 0;
		while (!pathreset) {
			transform.position = Vector3.MoveTowards (transform.position, v, Time.deltaTime);
			if (!agent.pathPending) {
				pathreset = true;
			}
			Debug.Log ("Bucles"+elapsed);
			yield return new WaitForEndOfFrame ();
			elapsed += Time.deltaTime;
		}
		elapsed = 0;
		while (elapsed < 1f) {
			transform.position = Vector3.MoveTowards (transform.position, v, Time.deltaTime);
			elapsed += Time.deltaTime;
			yield return new WaitForEndOfFrame ();
		}
		RBP_Active = false;
	}

	float RoundFloat(float f){
		float result = 0;
		// Example: 0.3 gives 0, 0.5 gives 0.5, 0.7 gives 1.
		if (f <= 0.4f) {
			result = 0f;
		} else if (f > 0.4f && f < 0.6f) {
			result = 0.5f;
		} else if (f >= 0.6f) {
			result = 1f;
		}
		return result;
	}

	public void SkillAnimation(float i){
		// SkillType is set now; the Skill trigger and SkillActive follow at end of frame, and
		// SkillActive holds the agent in Stop until EndSkill clears it.
		myanimator.SetFloat ("SkillType", i);
		StartCoroutine (SkillAfterFrame ());
	}

	public void EndSkill(){
		myanimator.SetBool ("SkillActive", false);
	}

	IEnumerator SkillAfterFrame(){
		yield return new WaitForEndOfFrame ();
		myanimator.SetTrigger ("Skill");
		myanimator.SetBool ("SkillActive", true);
	}

	public void SkillParticle(){
		// The float SkillType is cast to int to pick Sk1 to Sk4; any other value does nothing.
		switch((int)myanimator.GetFloat ("SkillType")){
		case 1:
			Sk1.SkillParticle(this);
			break;
		case 2:
			Sk2.SkillParticle (this);
			break;
		case 3:
			Sk3.SkillParticle (this);
			break;
		case 4:
			Sk4.SkillParticle (this);
			break;
		}
	}

	void DisableAll(){
		// Coroutines are stopped first so eating, starving or combat loops do not run on the
		// hidden object. The pool hands the body out again, so it is made able to be hit and to
		// die again, and it carries none of this one's skills or their bonuses.
		StopAllCoroutines ();
		dieprocess = false;
		HP_Bonus = Speed_Bonus = Armour_Bonus = Leadership_Bonus = Combat_Bonus = Farming_Bonus = Fishing_Bonus = Gathering_Bonus = Mining_Bonus = Trading_Bonus = Crafting_Bonus = 0;
		foreach (SkillStats sk in new SkillStats[] { Sk1, Sk2, Sk3, Sk4 }) {
			if (sk != null) {
				Destroy (sk.gameObject);
			}
		}
		GetComponent<CapsuleCollider> ().enabled = true;
		gameObject.SetActive (false);
	}

	public void StealKingdomGold(){
		// Sends an enemy to the first child of DestinationArray and starts draining gold there.
		GameController.Instance.citizControl.CitizenToDestination (this, GameController.Instance.citizControl.DestinationArray.GetChild (0).position);
		StartCoroutine (Stealingresources ());
	}

	IEnumerator Stealingresources(){
		StopCoroutine (WaitForCitizenToAttack ());
		combatBehavoiur.enabled = false;
		yield return new WaitForEndOfFrame ();
		SelectingTarget = false;
		stealdestination = GameController.Instance.citizControl.DestinationArray.GetChild (0).position;
		GameController.Instance.uIC.AdviseToUser (GameController.Instance.textManager.GetTextFromEnum (Text_Enums.USER_ADVISE_ENEMY_STEALING));
		// The drain starts within 4 units; each second on the way it quits if the combat tree has
		// been re-enabled. At the spot 1 gold is spent every 2 seconds with a floating note, and
		// the raider is sent back if it strays beyond 5 units, until combat is turned back on.
		while (Vector3.Distance(transform.position,stealdestination)>4) {
			yield return new WaitForSeconds (1);
			if (combatBehavoiur.enabled) {
				yield break;
			}
		}
		while (!combatBehavoiur.enabled) {
			GameController.Instance.kingdomControl.SpendResource (KingdomField.Gold, 1, true);
			if (Vector3.Distance(transform.position,stealdestination)>5) {
				GameController.Instance.citizControl.CitizenToDestination (this, GameController.Instance.citizControl.DestinationArray.GetChild (0).position);
			}
			GameController.Instance.citizControl.textManager.Add ("-1 " + GameController.Instance.textManager.GetTextFromEnum (Text_Enums.GOLD), transform, "default");
			yield return new WaitForSeconds (2);
		}
		yield return new WaitForEndOfFrame();
	}


	// function for animation event
	public void AgentStopedByAnimation(){
		// Acts on the agent field, which is the mount's agent after Stop has run while mounted.
		agent.isStopped = true;
	}

	public void AgentResumeByAnimation(){
		// A dead unit stays stopped.
		if (HP > 0) {
			agent.isStopped = false;
		}
	}
}
