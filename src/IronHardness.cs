/*
 * Gives a citizen a timed armour bonus. SkillEfect only starts animation 3, and the effect, bonus,
 * Used flag and coroutines are applied later in SkillParticle. EndEffect moves the pooled effect
 * onto the selected citizen after one frame, shows the bonus text and hides the effect after 2
 * seconds, and takes the bonus back 18 seconds after that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IronHardness : SkillStats
{
    GameObject skillPrefab;
    public int ArmourBonus = 40;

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
        skillPrefab = GameController.Instance.citizControl.skm.SkillsPoolingSystem.InstantiateAPS(this.Name, cz.transform.position, Quaternion.Euler(Vector3.zero));
        cz.Armour_Bonus += ArmourBonus;
        Used = true;
        StartCoroutine(EndEffect(cz));
        StartCoroutine(CooldownActivate());
    }

    IEnumerator EndEffect(CitizenStats ctz)
    {
        yield return new WaitForEndOfFrame();
        skillPrefab.GetComponent<FollowGameObject>().SetObjectToFollow(GameController.Instance.citizControl.SelectedCitizen.gameObject);
        yield return new WaitForSeconds(2);
        GameController.Instance.citizControl.textManager.Add("+" + ArmourBonus.ToString() + " Armour Points", ctz.transform, "Bonus");
        skillPrefab.SetActive(false);
        yield return new WaitForSeconds(18);
        // The bonus lasts 2 + 18 = 20 scaled seconds in all, and the subtraction undoes the
        // earlier addition only if ArmourBonus has not changed since.
        ctz.Armour_Bonus -= ArmourBonus;
    }

    IEnumerator CooldownActivate()
    {
        // Starting from 0.1 changes the count: with Cooldown 10 the counter goes 0.1, 1.1, … 9.1,
        // 10.1, which is ten real-time seconds before Used is cleared.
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
