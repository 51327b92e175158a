/*
 * Applies a fixed armour gain once. It raises the citizen's Armour_Bonus by Armour_Amount and sets
 * Used, and the user-activation path then refuses to apply it again.
 */
using UnityEngine;

public class LionsArmour : SkillStats
{
    public int Armour_Amount = 20;

    public override void SkillEfect_User_Activation(CitizenStats ctz)
    {
        if (LevelUnlock <= GameController.Instance.citizControl.SelectedCitizen.Level && !Used)
            SkillEfect(ctz);
    }

    public override void SkillEfect(CitizenStats ctz)
    {
        Used = true;
        ctz.Armour_Bonus += Armour_Amount;
    }
}
