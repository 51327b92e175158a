/*
 * An active melee strike. SkillEfect marks Used, faces the combat target when there is one, plays
 * animation 3, and starts EndEffect and the cooldown. SkillParticle resolves an attack only when a
 * target exists and has been reached, and it swaps any earlier effect instance for a new one at
 * the weapon. EndEffect hides the current instance after 6 seconds if it is still active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TreeSlash : SkillStats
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
        ctz.SkillAnimation(3);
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

        if (skillPrefab != null)
            skillPrefab.SetActive(false);

        skillPrefab = GameController.Instance.citizControl.skm.SkillsPoolingSystem.InstantiateAPS(this.Name, cs.weapon.transform.position, cs.transform.rotation);
    }

    IEnumerator EndEffect()
    {
        yield return new WaitForSeconds(6);
        // SkillParticle may already have replaced or hidden the instance, so this checks before
        // hiding.
        if (skillPrefab != null && skillPrefab.activeSelf)
            skillPrefab.SetActive(false);
    }

    IEnumerator CooldownActivate()
    {
        // Starting at 1 with Cooldown 10 gives nine real-time seconds before Used is cleared.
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
