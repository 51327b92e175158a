using UnityEngine;

/// <summary>
/// One-time boost that adds Bonus to six work stats, also recorded in their bonus fields.
/// </summary>
public class WisdomBoost : SkillStats
{
    public int Bonus = 20;

    public override void SkillEfect_User_Activation(CitizenStats ctz)
    {
        if (LevelUnlock <= GameController.Instance.citizControl.SelectedCitizen.Level && !Used)
            SkillEfect(ctz);
    }

    public override void SkillEfect(CitizenStats ctz)
    {
        Used = true;
        ctz.Farming_Bonus += Bonus;
        ctz.Farming += Bonus;
        ctz.Fishing_Bonus += Bonus;
        ctz.Fishing += Bonus;
        ctz.Gathering_Bonus += Bonus;
        ctz.Gathering += Bonus;
        ctz.Mining_Bonus += Bonus;
        ctz.Mining += Bonus;
        ctz.Trading_Bonus += Bonus;
        ctz.Trade += Bonus;
        ctz.Crafting_Bonus += Bonus;
        ctz.Craft += Bonus;
    }
}
