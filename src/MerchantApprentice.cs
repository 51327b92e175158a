/*
 * Adds TradingBonus both to the citizen's Trade value and to its Trading_Bonus record. Used stops
 * a second activation through SkillEfect_User_Activation.
 */
using UnityEngine;

public class MerchantApprentice : SkillStats
{
    public int TradingBonus = 35;

    public override void SkillEfect_User_Activation(CitizenStats ctz)
    {
        if (LevelUnlock <= GameController.Instance.citizControl.SelectedCitizen.Level && !Used)
            SkillEfect(ctz);
    }

    public override void SkillEfect(CitizenStats ctz)
    {
        Used = true;
        ctz.Trading_Bonus += TradingBonus;
        ctz.Trade += TradingBonus;
    }
}
