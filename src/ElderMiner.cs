/*
 * Skill that adds 50 to a citizen's mining bonus and Mining once; Used blocks later calls, and the
 * level gate checks the selected citizen.
 */
using UnityEngine;

public class ElderMiner : SkillStats
{
    public int MiningBonus = 50;

    public override void SkillEfect_User_Activation(CitizenStats ctz)
    {
        if (LevelUnlock <= Singleton<GameController>.Instance.citizControl.SelectedCitizen.Level && !this.Used)
        {
            SkillEfect(ctz);
        }
    }

    public override void SkillEfect(CitizenStats ctz)
    {
        this.Used = true;
        ctz.Mining_Bonus += MiningBonus;
        ctz.Mining += MiningBonus;
    }
}
