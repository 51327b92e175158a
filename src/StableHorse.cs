/*
 * On start, sets the Eat_b bool on the Horse object's Animator once.
 */
using UnityEngine;

public class StableHorse : MonoBehaviour
{
    public GameObject Horse;

	void Start()
	{
		Horse.GetComponent<Animator>().SetBool("Eat_b", true);
	}
}
