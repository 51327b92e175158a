/*
 * Adds HPBonus to the citizen's HP bonus, maximum HP and current HP, and adds CombatBonus to
 * Combat_Bonus. Used blocks repeat user activation, but Initialize calls SkillEfect directly.
 */
using UnityEngine;

public class TavernBrawler : SkillStats
{
    public int HPBonus = 10;
    public int CombatBonus = 5;

    public override void SkillEfect_User_Activation(CitizenStats ctz)
    {
        if (LevelUnlock <= GameController.Instance.citizControl.SelectedCitizen.Level && !Used)
            SkillEfect(ctz);
    }

    public override void SkillEfect(CitizenStats ctz)
    {
        Used = true;
        ctz.HP_Bonus += HPBonus;
        ctz.SetMaxHP(ctz.GetMaxHP() + HPBonus);
        ctz.HP += HPBonus;
        ctz.Combat_Bonus += CombatBonus;
    }
}
