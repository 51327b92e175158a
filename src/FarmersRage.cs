/*
 * Active skill that turns the citizen toward its combat target, plays a 3-second animation, and
 * starts a 5-second effect timer and a real-time cooldown. Each SkillParticle call during that
 * window lands an attack if the target is reached and spawns one effect, placed by hit count; the
 * timer hides the last effect and resets the count.
 */
using UnityEngine;
using System.Collections;

public class FarmersRage : SkillStats
{
    //Combat Stats
    int hitamount;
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

        if (ctz.combat_target)
        {
            ctz.transform.LookAt(ctz.combat_target.transform.position);
        }

        ctz.SkillAnimation(3f);

        StartCoroutine(EndEffect());
        StartCoroutine(CooldownActivate());
    }

    public override void SkillParticle(CitizenStats cs)
    {
        // hitamount counts SkillParticle calls since the last EndEffect reset and picks where this
        // hit's effect spawns.
        hitamount++;
        if (cs.combat_target != null)
        {
            if (cs.TargetReached)
            {
                cs.AttackResult();
            }
        }
        if (skillPrefab != null)
        {
            skillPrefab.SetActive(false);
        }
        // Hits 1 and 3 spawn at the weapon, hits 2, 4 and later at the shield, each moved one unit
        // along the citizen's forward direction.
        if (hitamount == 1 || hitamount == 3)
        {
            skillPrefab = Singleton<GameController>.Instance.citizControl.skm.SkillsPoolingSystem.InstantiateAPS(this.Name, cs.weapon.transform.position, Quaternion.Euler(Vector3.zero));
            skillPrefab.transform.position = cs.weapon.transform.position + cs.transform.forward;
        }
        else
        {
            skillPrefab = Singleton<GameController>.Instance.citizControl.skm.SkillsPoolingSystem.InstantiateAPS(this.Name, cs.shield.transform.position, Quaternion.Euler(Vector3.zero));
            skillPrefab.transform.position = cs.shield.transform.position + cs.transform.forward;
        }
    }

    IEnumerator EndEffect()
    {
        yield return new WaitForSeconds(5f);
        if (skillPrefab != null)
        {
            if (skillPrefab.activeSelf)
            {
                skillPrefab.SetActive(false);
            }
        }
        // Resetting here makes the next activation start again from the weapon.
        hitamount = 0;
    }

    IEnumerator CooldownActivate()
    {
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
