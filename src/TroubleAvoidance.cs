/*
 * Gives a timed speed boost. SkillEfect plays animation 3, and SkillParticle spawns the pooled
 * effect four units above the citizen, raises the agent's speed by Speed_Bonus percent, records
 * Speed_Bonus, marks Used and starts both coroutines. After 20 seconds EndEffect hides the effect
 * and removes the increase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class TroubleAvoidance : SkillStats
{
    GameObject skillPrefab;
    public int Speed_Bonus = 40;
    /// <summary>
    /// speedincrement stores the exact amount added, so EndEffect removes the same value even if
    /// the percentage base has changed since.
    /// </summary>
    float speedincrement;

    public override void SkillEfect_User_Activation(CitizenStats ctz)
    {
        if (LevelUnlock <= GameController.Instance.citizControl.SelectedCitizen.Level && !Pasive && !Used)
            SkillEfect(ctz);
    }

    public override void SkillEfect(CitizenStats ctz)
    {
        ctz.SkillAnimation(3);
    }

    public override void SkillParticle(CitizenStats cz)
    {
        Vector3 initialPosition = cz.transform.position + Vector3.up * 4;
        skillPrefab = GameController.Instance.citizControl.skm.SkillsPoolingSystem.InstantiateAPS(this.Name, initialPosition, Quaternion.Euler(Vector3.zero));
        // For example, speed 5 with Speed_Bonus 40 gives 5 * 40 / 100 = 2, so the speed becomes 7.
        speedincrement = ((cz.GetComponent<NavMeshAgent>().speed) * Speed_Bonus / 100);
        cz.GetComponent<NavMeshAgent>().speed += speedincrement;
        cz.Speed_Bonus += Speed_Bonus;
        Used = true;
        StartCoroutine(EndEffect(cz));
        StartCoroutine(CooldownActivate());
    }

    IEnumerator EndEffect(CitizenStats ctz)
    {
        yield return new WaitForEndOfFrame();
        skillPrefab.GetComponent<FollowGameObject>().SetObjectToFollow(GameController.Instance.citizControl.SelectedCitizen.gameObject);
        yield return new WaitForSeconds(20);
        skillPrefab.SetActive(false);
        ctz.GetComponent<NavMeshAgent>().speed -= speedincrement;
        ctz.Speed_Bonus -= Speed_Bonus;
    }

    IEnumerator CooldownActivate()
    {
        // Starting at 0.1 with Cooldown 20 gives twenty real-time seconds of cooldown.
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
}
