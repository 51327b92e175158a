/*
 * Active skill whose SkillEfect marks it used, faces the combat target and plays a 1-second
 * animation. SkillParticle then spawns the effect at the weapon with the citizen's rotation,
 * grants +15 combat and resolves the attack; EndEffect removes the bonus and hides the effect
 * after one scaled second, while a real-time cooldown clears Used.
 */
using UnityEngine;
using System.Collections;

public class HammerSwing : SkillStats
{
    //Combat Stats
    GameObject skillPrefab;

    const int CombatBonus = 15;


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

        ctz.SkillAnimation(1f);
    }

    public override void SkillParticle(CitizenStats cs)
    {
        skillPrefab = Singleton<GameController>.Instance.citizControl.skm.SkillsPoolingSystem.InstantiateAPS(this.Name, cs.weapon.transform.position, cs.transform.rotation);
        // The bonus is added before AttackResult runs and removed by the EndEffect started below,
        // so each call adds and later takes back exactly 15.
        cs.Combat_Bonus += CombatBonus;

        if (cs.combat_target != null)
        {
            if (cs.TargetReached)
            {
                cs.AttackResult();
            }
        }

        StartCoroutine(EndEffect(cs));
        // Unlike EarthWrath and FarmersRage, the cooldown starts here, so each SkillParticle call
        // starts its own cooldown coroutine.
        StartCoroutine(CooldownActivate());
    }

    IEnumerator EndEffect(CitizenStats cs)
    {
        yield return new WaitForSeconds(1f);
        if (skillPrefab != null)
        {
            if (skillPrefab.activeSelf)
            {
                skillPrefab.SetActive(false);
            }
        }

        cs.Combat_Bonus -= CombatBonus;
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
