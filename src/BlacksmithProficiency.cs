/*
 * Passive skill that, on its first successful activation, adds 20 to a citizen's HP bonus, maximum
 * HP and current HP and 30 to its crafting bonus and Craft. Activation needs the selected
 * citizen's level to reach LevelUnlock.
 */
using UnityEngine;

public class BlacksmithProficiency : SkillStats
{
    public int HPBonus = 20;
    public int CraftBonus = 30;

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

        ctz.HP_Bonus += HPBonus;
        ctz.SetMaxHP(ctz.GetMaxHP() + HPBonus);
        ctz.HP += HPBonus;

        ctz.Crafting_Bonus += CraftBonus;
        ctz.Craft += CraftBonus;
    }
}
