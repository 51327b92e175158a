/*
 * Adds GatheringBonus to the citizen's Gathering value and records it in Gathering_Bonus. Used
 * blocks a second user activation.
 */
using UnityEngine;

public class WoodcutterProficiency : SkillStats
{
    public int GatheringBonus = 25;

    public override void SkillEfect_User_Activation(CitizenStats ctz)
    {
        if (LevelUnlock <= GameController.Instance.citizControl.SelectedCitizen.Level && !Used)
            SkillEfect(ctz);
    }

    public override void SkillEfect(CitizenStats ctz)
    {
        Used = true;
        ctz.Gathering_Bonus += GatheringBonus;
        ctz.Gathering += GatheringBonus;
    }
}
