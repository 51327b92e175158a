/*
 * Active combat skill whose activation only plays a 3-second animation; SkillParticle does the
 * work, spawning a pooled effect 2.5 units above the citizen, showing "+40 Combat" text and adding
 * the bonus. Two coroutines then run side by side: one removes the bonus after 20 scaled seconds,
 * the other counts the cooldown in real seconds and clears Used.
 */
using UnityEngine;
using System.Collections;

public class DrunkenFist : SkillStats
{
    GameObject skillPrefab;

    public int CombatBonus = 40;

    public override void SkillEfect_User_Activation(CitizenStats ctz)
    {
        if (LevelUnlock <= Singleton<GameController>.Instance.citizControl.SelectedCitizen.Level && this.Pasive == false && !this.Used)
        {
            SkillEfect(ctz);
        }
    }

    public override void SkillEfect(CitizenStats ctz)
    {
        ctz.SkillAnimation(3f);
    }

    public override void SkillParticle(CitizenStats cz)
    {
        Vector3 pos = cz.transform.position + Vector3.up * 2.5f;
        skillPrefab = Singleton<GameController>.Instance.citizControl.skm.SkillsPoolingSystem.InstantiateAPS(this.Name, pos, Quaternion.Euler(Vector3.zero));

        Singleton<GameController>.Instance.citizControl.textManager.Add("+" + this.CombatBonus.ToString() + " Combat", cz.transform, "Bonus");

        cz.Combat_Bonus += CombatBonus;

        // Used is set here, not in SkillEfect, so until SkillParticle runs the activation guard
        // still passes.
        this.Used = true;

        StartCoroutine(EndEffect(cz));
        StartCoroutine(CooldownActivate());
    }

    IEnumerator EndEffect(CitizenStats ctz)
    {
        yield return new WaitForEndOfFrame();
        // Attaches the effect to whichever citizen is selected one frame after spawning.
        skillPrefab.GetComponent<FollowGameObject>().SetObjectToFollow(Singleton<GameController>.Instance.citizControl.SelectedCitizen.gameObject);
        yield return new WaitForSeconds(20f);
        skillPrefab.SetActive(false);

        ctz.Combat_Bonus -= CombatBonus;
    }

    IEnumerator CooldownActivate()
    {
        // Starting at 0.1 makes the counter non-zero at once, which the icon refresh reads as
        // cooling down; with Cooldown 10 it reaches 10.1 after ten one-second ticks.
        this.CooldownCounter += 0.1f;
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
