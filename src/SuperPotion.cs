/*
 * Heals instantly. SkillEfect spawns the pooled effect at the selected citizen, marks Used, heals
 * that selected citizen by Heal__Amount with a floating label, and starts EndEffect and the
 * cooldown. The citizen passed in is not the one healed. EndEffect makes the effect follow this
 * object's parent and hides it after 5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SuperPotion : SkillStats
{
    GameObject skillPrefab;
    public int Heal__Amount = 50;
    public int Hunger__Amount = 15;

    public override void SkillEfect_User_Activation(CitizenStats ctz)
    {
        if (LevelUnlock <= GameController.Instance.citizControl.SelectedCitizen.Level && !Pasive && !Used)
            SkillEfect(ctz);
    }

    public override void SkillEfect(CitizenStats ctz)
    {
        Vector3 initialPosition = GameController.Instance.citizControl.SelectedCitizen.transform.position;
        skillPrefab = GameController.Instance.citizControl.skm.SkillsPoolingSystem.InstantiateAPS(this.Name, initialPosition, Quaternion.Euler(Vector3.zero));
        Used = true;
        GameController.Instance.citizControl.SelectedCitizen.Heal(Heal__Amount);
        GameController.Instance.citizControl.textManager.Add("+" + Heal__Amount.ToString() + " Hit Points", GameController.Instance.citizControl.SelectedCitizen.transform, "Heal");
        StartCoroutine(EndEffect());
        StartCoroutine(CooldownActivate());
    }

    IEnumerator EndEffect()
    {
        // A coroutine runs up to its first yield inside StartCoroutine, so the follow target is
        // set in the same frame. This step needs the skill object to have a parent.
        skillPrefab.GetComponent<FollowGameObject>().SetObjectToFollow(transform.parent.gameObject);
        yield return new WaitForSeconds(5);
        skillPrefab.SetActive(false);
    }

    IEnumerator CooldownActivate()
    {
        // Starting at 1 with Cooldown 10 gives nine real-time seconds of cooldown.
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
