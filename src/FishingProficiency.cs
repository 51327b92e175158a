/*
 * Skill that adds 25 to a citizen's fishing bonus and Fishing once; Used blocks later calls, and
 * the level gate checks the selected citizen.
 */
using UnityEngine;

public class FishingProficiency : SkillStats
{
    public int FishingBonus = 25;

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
        ctz.Fishing_Bonus += FishingBonus;
        ctz.Fishing += FishingBonus;
    }
}
