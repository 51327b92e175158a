/*
 * Holds a skill's identity, unlock level, passive flag and cooldown state, and provides default
 * behaviour that subclasses override. Initialize marks the skill unlocked from a level, then
 * either resets the cooldown state of an active skill or applies a passive one at once. The last
 * two methods turn the counter into remaining seconds and a percentage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillStats : MonoBehaviour
{
	public int Id { get; set; }
	public string Name { get; set; }
	public bool Pasive { get; set; }
	public bool Used { get; set; }
	public bool Unlocked;
	public float Cooldown { get; set; }
	public float CooldownCounter;
    public int LevelUnlock { get; set; }
    public Image Icon;

	public void Initialize(int level, CitizenStats ctz)
	{
		// The test is inclusive: LevelUnlock 3 unlocks the skill at level 3 and above.
		if (LevelUnlock <= level)
		{
            Unlocked = true;            
        }
		else
            Unlocked = false;

		// Unlocked passive skills apply here on every call, so calling it again stacks their effect.
		if (!Pasive) 
		{
			Used = false;
			CooldownCounter = 0;
		}
		else if (Unlocked)
		{
			SkillEfect(ctz);
		}
	}

    public virtual void SkillEfect_User_Activation(CitizenStats ctz)
    {
        if (LevelUnlock <= GameController.Instance.citizControl.SelectedCitizen.Level && !Pasive && !Used)
            SkillEfect(ctz);
    }

    public virtual void SkillEfect(CitizenStats ctz)
    {
        //Skill effect in the citizen
    }
    
    public virtual void SkillParticle(CitizenStats cs)
    {
        // By default the effect appears at the citizen's weapon, so cs.weapon must be set.
        GameController.Instance.citizControl.skm.SkillsPoolingSystem.InstantiateAPS(this.Name, cs.weapon.transform.position, Quaternion.Euler(Vector3.zero));
    }

    IEnumerator CooldownStart()
	{
		CooldownCounter += 1;
		while (CooldownCounter < Cooldown) 
		{
			yield return new WaitForSeconds (1);
			CooldownCounter += 1;
		}
		CooldownCounter = 0;
		Used = false;
        yield return new WaitForEndOfFrame();
	}
	public float GetSecondsLeftForActivation()
	{
		// This is the remaining time: Cooldown 10 with counter 3.1 gives 6.9. It returns 0 for
		// passive skills, skills not in use, and finished counts.
		if (!Pasive && Used && CooldownCounter < Cooldown)
			return Cooldown - CooldownCounter;
		else
			return 0;
	}

	public float GetPercentageSkillActivation()
	{
		// This is the share of the cooldown elapsed: counter 5 of Cooldown 20 gives 25, and it
		// reads 0 after a finished count resets the counter.
		return 100 * CooldownCounter / Cooldown;
	}
}
