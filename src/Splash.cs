/*
 * An active strike. SkillEfect marks Used, turns the caster toward its combat target if it has
 * one, plays animation 2, and starts EndEffect and the cooldown. SkillParticle hits and pushes a
 * reached target, then replaces any earlier effect instance with a new one at the weapon that
 * faces the caster's way. EndEffect hides the current effect after 6 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Splash : SkillStats
{
    GameObject skillPrefab;
    
    public override void SkillEfect_User_Activation(CitizenStats ctz)
    {
        if (LevelUnlock <= GameController.Instance.citizControl.SelectedCitizen.Level && !Pasive && !Used)
            SkillEfect(ctz);
    }

    public override void SkillEfect(CitizenStats ctz)
    {
        Vector3 initialPosition = GameController.Instance.citizControl.SelectedCitizen.transform.position;
        Used = true;
        if (ctz.combat_target)
            ctz.transform.LookAt(ctz.combat_target.transform.position);
        ctz.SkillAnimation(2);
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
                // The target must carry a Rigidbody, and it gets an impulse of 50 along the
                // caster's forward direction.
                cs.combat_target.GetComponent<Rigidbody>().AddForce(cs.transform.forward * 50, ForceMode.Impulse);
            }
        }

        // Hiding the previous pooled instance first leaves at most one visible effect per skill.
        if (skillPrefab != null)
            skillPrefab.SetActive(false);

        skillPrefab = GameController.Instance.citizControl.skm.SkillsPoolingSystem.InstantiateAPS(this.Name, cs.weapon.transform.position, cs.transform.rotation);
    }

    IEnumerator EndEffect()
    {
        yield return new WaitForSeconds(6);
        if (skillPrefab != null)
            if(skillPrefab.activeSelf)
                skillPrefab.SetActive(false);
    }

    IEnumerator CooldownActivate()
    {
        // Starting from 1 with Cooldown 10 gives ticks at 2, 3, … 10, which is nine real-time
        // seconds before Used is cleared.
        CooldownCounter += 1;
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
