/*
 * Adds HPBonus to current HP, maximum HP and the HP bonus record. It also raises NavMeshAgent
 * speed by a fifth of its current value, so 3.5 becomes 4.2.
 */
using UnityEngine;
using UnityEngine.AI;

public class TirelessWorker : SkillStats
{
	public int HPBonus = 20;
	public int SpeedBonus = 20;

	public override void SkillEfect_User_Activation(CitizenStats ctz)
    {
        if (LevelUnlock <= GameController.Instance.citizControl.SelectedCitizen.Level && !Used)
			SkillEfect(ctz);
	}

	public override void SkillEfect(CitizenStats ctz)
	{
		Used = true;
		ctz.HP += HPBonus;
		ctz.SetMaxHP(ctz.GetMaxHP() + HPBonus);
		ctz.HP_Bonus += HPBonus;
        ctz.GetComponent<NavMeshAgent> ().speed += ctz.GetComponent<NavMeshAgent> ().speed / 100 * 20;
	}
}
