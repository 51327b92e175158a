/*
 * Every checkinterval seconds, compares the shared sun light's intensity with sunLight. When it is
 * above, the lamps and party people are turned off. When it is at or below, the lamps are turned
 * on and a party starts once. At party start, each of ten agents walks to the slot with its own
 * index, and a per-agent coroutine stops its walk and faces it toward the center on arrival. Agent
 * 6 also starts ShowOff, which sends agents 6 to 9 to the center one at a time to dance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class TavernLights : MonoBehaviour
{
	private Light Sun;

	public float sunLight = 0.2f;

	public GameObject Lamps;

	/// <summary>
	/// The coroutine also waits this long before its first check, so the lamps change no sooner
	/// than 30 seconds after Start.
	/// </summary>
	private float checkinterval = 30f;

	/// <summary>
	/// Set by StartParty so that repeated dark checks do not restart the party. Daylight clears it,
	/// which also ends ShowOff's loop the next time that loop tests it.
	/// </summary>
	private bool partyStarted = false;

	public GameObject PartyPeople;

	private int DancingTurn;

	public Transform partyPosition1;
	public Transform partyPosition2;
	public Transform partyPosition3;
	public Transform partyPosition4;
	public Transform partyPosition5;
	public Transform partyPosition6;
	public Transform partyPosition7;
	public Transform partyPosition8;
	public Transform partyPosition9;
	public Transform partyPosition10;
	public Transform partyPositionCenter;

	public Animator PartyCitizen1;
	public Animator PartyCitizen2;
	public Animator PartyCitizen3;
	public Animator PartyCitizen4;
	public Animator PartyCitizen5;
	public Animator PartyCitizen6;
	public Animator PartyCitizen7;
	public Animator PartyCitizen8;
	public Animator PartyCitizen9;
	public Animator PartyCitizen10;

	public NavMeshAgent Agent1;
	public NavMeshAgent Agent2;
	public NavMeshAgent Agent3;
	public NavMeshAgent Agent4;
	public NavMeshAgent Agent5;
	public NavMeshAgent Agent6;
	public NavMeshAgent Agent7;
	public NavMeshAgent Agent8;
	public NavMeshAgent Agent9;
	public NavMeshAgent Agent10;

	/// <summary>
	/// Filled by PopulateLists, and index i in each list must refer to the same citizen. positions
	/// has an eleventh entry, the center.
	/// </summary>
	private List<Transform> positions = new List<Transform>();
	private List<Animator> PartyAnimators = new List<Animator>();

	private List<NavMeshAgent> Agents = new List<NavMeshAgent>();

	private static Dictionary<string, int> tv;

	

	// Start is called before the first frame update
	void Start()
	{
		PopulateLists();

		Sun = Singleton<GameController>.Instance.SunLight;
		StartCoroutine(CheckToLightItUp());
	}

	public void PopulateLists()
	{
		positions.Add(partyPosition1);
		positions.Add(partyPosition2);
		positions.Add(partyPosition3);
		positions.Add(partyPosition4);
		positions.Add(partyPosition5);
		positions.Add(partyPosition6);
		positions.Add(partyPosition7);
		positions.Add(partyPosition8);
		positions.Add(partyPosition9);
		positions.Add(partyPosition10);
		positions.Add(partyPositionCenter);

		PartyAnimators.Add(PartyCitizen1);
		PartyAnimators.Add(PartyCitizen2);
		PartyAnimators.Add(PartyCitizen3);
		PartyAnimators.Add(PartyCitizen4);
		PartyAnimators.Add(PartyCitizen5);
		PartyAnimators.Add(PartyCitizen6);
		PartyAnimators.Add(PartyCitizen7);
		PartyAnimators.Add(PartyCitizen8);
		PartyAnimators.Add(PartyCitizen9);
		PartyAnimators.Add(PartyCitizen10);

		Agents.Add(Agent1);
		Agents.Add(Agent2);
		Agents.Add(Agent3);
		Agents.Add(Agent4);
		Agents.Add(Agent5);
		Agents.Add(Agent6);
		Agents.Add(Agent7);
		Agents.Add(Agent8);
		Agents.Add(Agent9);
		Agents.Add(Agent10);

	}

	public IEnumerator CheckToLightItUp()
	{
		while (true)
		{
			yield return new WaitForSeconds(checkinterval);
			if (Sun.intensity > sunLight)
			{
				Lamps.SetActive(false);
				partyStarted = false;
				PartyPeople.SetActive(false);
				
			}
			else
			{
				Lamps.SetActive(true);
				if (partyStarted == false)
				{
					StartParty();
				}

			}
		}
	}

	public void StartParty()
	{
		partyStarted = true;

		PartyPeople.SetActive(true);

		// The loop runs over Agents.Count (10), so positions[10], the center, is never used as a
		// starting slot.
		for (int i = 0; i < Agents.Count; i++)
		{
			Agents[i].SetDestination(positions[i].position);
			PartyAnimators[i].SetBool("Walking", true);

			StartCoroutine(StartDancing(i));
			
		}
	}

	public IEnumerator StartDancing(int i)
	{
		yield return new WaitForEndOfFrame();

		while (true)
		{
			yield return new WaitForEndOfFrame();

			// Arrival means being within 1 unit of the destination. The check runs once per frame
			// and the loop breaks on arrival, which ends this coroutine.
			if (Vector3.Distance(Agents[i].transform.position, Agents[i].destination) <= 1f)
			{
				PartyAnimators[i].SetBool("Walking", false);
				yield return new WaitForEndOfFrame();

				PartyAnimators[i].transform.LookAt(partyPositionCenter.position + Vector3.up);

				// Only index 6 starts ShowOff, so one show runs per party start, and it begins
				// after citizen 6 has reached its slot.
				if (i == 6)
				{
					StartCoroutine(ShowOff(i));
				}
				break;

			}
		}


	}

	public IEnumerator ShowOff(int i)
	{
		// The show starts at citizen 6. After each dance the index advances and wraps from 10 back
		// to 6, so only citizens 6, 7, 8 and 9 perform.
		int dancer = 6;

		while (partyStarted)
		{
			yield return new WaitForSeconds(5f);
			Agents[dancer].SetDestination(partyPositionCenter.position);
			PartyAnimators[dancer].SetBool("Walking", true);

			// Polled every 0.1 s; the dance starts once the dancer is closer than 0.4 units. After
			// the dancer walks home, its destination is its own slot and it is already within 0.3,
			// so this test fails and control returns to the 5-second wait.
			while (Vector3.Distance(Agents[dancer].transform.position, Agents[dancer].destination) > 0.4f)
			{
				yield return new WaitForSeconds(0.1f);
				if (Vector3.Distance(Agents[dancer].transform.position, Agents[dancer].destination) < 0.4f)
				{
					PartyAnimators[dancer].SetBool("Walking", false);
					// The int overload excludes the upper bound, so Dance is between 1 and 5.
					int Dance = Random.Range(1, 6);
					PartyAnimators[dancer].SetBool("Dance" + Dance.ToString(), true);
					yield return new WaitForSeconds(1f);
					PartyAnimators[dancer].SetBool("Dance" + Dance.ToString(), false);

					// This is the pause before the dancer walks home, chosen by dance name; for
					// example, Dance3 waits 23 s and Dance5 waits 30 s.
					float interval = 0f;

					switch ("Dance" + Dance.ToString())
					{
						case "Dance1":
							interval = 20f;
							break;
						case "Dance2":
							interval = 20f;
							break;
						case "Dance3":
							interval = 23f;
							break;
						case "Dance4":
							interval = 20f;
							break;
						case "Dance5":
							interval = 30f;
							break;
						case "Dance6":
							interval = 17f;
							break;
						case "Dance7":
							interval = 20f;
							break;
						default:
							
							break;
					}

					yield return new WaitForSeconds(interval);
					Agents[dancer].SetDestination(positions[dancer].position);
					PartyAnimators[dancer].SetBool("Walking", true);

					while(Vector3.Distance(Agents[dancer].transform.position, Agents[dancer].destination) > 0.3f){
						yield return new WaitForEndOfFrame();
					}
					PartyAnimators[dancer].SetBool("Walking", false);
					PartyAnimators[dancer].transform.LookAt(partyPositionCenter.position + Vector3.up);

					
					dancer++;
						if (dancer == 10)
						{
							dancer = 6;
						}
					
				}
			}

			
		}
	}

}
