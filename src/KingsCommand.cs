/*
 * Gives an area combat bonus. SkillEfect plays animation 1, and SkillParticle spawns the pooled
 * effect one unit above the caster, enables this object's collider, marks Used and starts both
 * coroutines. While the collider is on, the trigger callbacks grant or take back Combat_Bonus and
 * keep AfectedCitizens in step with the grants. After 20 seconds EndEffect turns the collider off,
 * hides the effect and takes back every bonus still listed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KingsCommand : SkillStats
{
	GameObject skillPrefab;
    public int Combat_Bonus = 10;
    /// <summary>
    /// Each entry stands for one Combat_Bonus that was added. A citizen whose bonus was not removed
    /// on exit and who enters again appears twice and is then charged twice, once per entry.
    /// </summary>
    List<CitizenStats> AfectedCitizens = new List<CitizenStats>();

    public override void SkillEfect_User_Activation(CitizenStats ctz)
    {
        if (LevelUnlock <= GameController.Instance.citizControl.SelectedCitizen.Level && !Pasive && !Used)
            SkillEfect(ctz);
    }

    public override void SkillEfect(CitizenStats ctz)
    {
        ctz.SkillAnimation(1);
    }

    IEnumerator EndEffect()
    {
        yield return new WaitForEndOfFrame();
        skillPrefab.GetComponent<FollowGameObject>().SetObjectToFollow(GameController.Instance.citizControl.SelectedCitizen.gameObject);
        yield return new WaitForSeconds(20);
        // The collider is disabled before the list is walked, so that no new entries can join
        // during cleanup. Each remaining entry then gives back exactly one bonus.
        GetComponent<Collider>().enabled = false;
        skillPrefab.SetActive(false);
        if(AfectedCitizens.Count > 0)
        {
            for (int i = 0; i < AfectedCitizens.Count; i++)
            {
                AfectedCitizens[i].Combat_Bonus -= Combat_Bonus;
            }
            AfectedCitizens.Clear();
        }
    }

    public override void SkillParticle(CitizenStats cz)
    {
        Vector3 initialPosition = cz.transform.position + Vector3.up;
        skillPrefab = GameController.Instance.citizControl.skm.SkillsPoolingSystem.InstantiateAPS(this.Name, initialPosition, Quaternion.Euler(Vector3.zero));
        // The trigger callbacks below fire only while this collider is enabled, so enabling it is
        // what opens the area to new citizens.
        GetComponent<Collider>().enabled = true;
        Used = true;
        StartCoroutine(EndEffect());
        StartCoroutine(CooldownActivate());
    }

    IEnumerator CooldownActivate()
    {
        // With Cooldown 20 the counter runs 0.1, 1.1, … 20.1, which is twenty real-time seconds
        // and so about as long as the 20-second effect.
        CooldownCounter += 0.1f;
        yield return new WaitForEndOfFrame();
        while (CooldownCounter < Cooldown)
        {
            yield return new WaitForSecondsRealtime(1);
            CooldownCounter += 1;
        }
        CooldownCounter = 0;
        Used = false;
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Citizen"))
        {
            CitizenStats ctz = col.GetComponent<CitizenStats>();
            // Only non-enemy, combat-minded, non-working citizens count; Exit takes the bonus back
            // only from a citizen on the list.
            if (!ctz.isEnemy && ctz.combatAttitude && !ctz.Working)
            {
                AfectedCitizens.Add(ctz);
                ctz.Combat_Bonus += Combat_Bonus;
                GameController.Instance.citizControl.textManager.Add("+" + Combat_Bonus.ToString() + " Combat", ctz.transform, "Bonus");
            }
        }
    }

    private void OnTriggerExit(Collider col)
	{
		if (col.CompareTag ("Citizen")) {
			CitizenStats ctz = col.GetComponent<CitizenStats> ();
            // If the citizen's state changed while inside, this test can fail and the bonus then
            // stays until EndEffect; one that entered without the bonus loses none.
            if (!ctz.isEnemy && ctz.combatAttitude && !ctz.Working && AfectedCitizens.Remove (ctz)) 
			{
				ctz.Combat_Bonus -= Combat_Bonus;
			}
		}
	}
}
