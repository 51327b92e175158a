/*
 * Adds MiningBonus to the citizen's Mining value and records the same amount in Mining_Bonus. Used
 * blocks repeat user activation.
 */
using UnityEngine;

public class MiningProficiency : SkillStats
{
    public int MiningBonus = 25;

    public override void SkillEfect_User_Activation(CitizenStats ctz)
    {
        if (LevelUnlock <= GameController.Instance.citizControl.SelectedCitizen.Level && !Used)
            SkillEfect(ctz);
    }

    public override void SkillEfect(CitizenStats ctz)
    {
        Used = true;
        ctz.Mining_Bonus += MiningBonus;
        ctz.Mining += MiningBonus;
    }
}
