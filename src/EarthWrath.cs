/*
 * Active skill whose SkillEfect marks it used, plays a 3-second animation and starts two
 * coroutines: one hides the effect after 6 scaled seconds, the other runs the real-time cooldown
 * that clears Used. Each SkillParticle call lands an attack if the target is reached and swaps the
 * previous effect for a new one 2 units in front of the citizen.
 */
using UnityEngine;
using System.Collections;

public class EarthWrath : SkillStats
{
    GameObject skillPrefab;

    public override void SkillEfect_User_Activation(CitizenStats ctz)
    {
        if (LevelUnlock <= Singleton<GameController>.Instance.citizControl.SelectedCitizen.Level && this.Pasive == false && !this.Used)
        {
            SkillEfect(ctz);
        }
    }

    public override void SkillEfect(CitizenStats ctz)
    {
        Vector3 pos = Singleton<GameController>.Instance.citizControl.SelectedCitizen.transform.position;
        this.Used = true;

        ctz.SkillAnimation(3f);

        StartCoroutine(EndEffect());
        StartCoroutine(CooldownActivate());
    }

    public override void SkillParticle(CitizenStats cs)
    {
        if (cs.combat_target != null)
        {
            if (cs.TargetReached)
            {
                cs.AttackResult();
            }
        }
        // Only the latest effect stays visible, because the earlier one is hidden before a new one
        // spawns.
        if (skillPrefab != null)
        {
            skillPrefab.SetActive(false);
        }
        skillPrefab = Singleton<GameController>.Instance.citizControl.skm.SkillsPoolingSystem.InstantiateAPS(this.Name, cs.transform.position + cs.transform.forward * 2f, Quaternion.Euler(Vector3.zero));
        skillPrefab.SetActive(true);
    }

    IEnumerator EndEffect()
    {
        yield return new WaitForSeconds(6f);
        if (skillPrefab != null)
        {
            if (skillPrefab.activeSelf)
            {
                skillPrefab.SetActive(false);
            }
        }
    }

    IEnumerator CooldownActivate()
    {
        // Starting at 1 shortens the wait: with Cooldown 10 the loop exits after nine one-second
        // ticks.
        this.CooldownCounter++;
        yield return new WaitForEndOfFrame();
        while (this.CooldownCounter < Cooldown)
        {
            yield return new WaitForSecondsRealtime(1);
            this.CooldownCounter++;
        }
        this.CooldownCounter = 0;

        this.Used = false;
    }
}
