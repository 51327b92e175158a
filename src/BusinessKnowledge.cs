/*
 * Skill that adds 10 to a citizen's trading, farming and fishing bonuses and to the matching
 * stats. Used is set first and never cleared here, so later activation calls change nothing, and
 * the level gate reads the selected citizen rather than ctz.
 */
using UnityEngine;

public class BusinessKnowledge : SkillStats
{
    int TradingBonus = 10;
    int FarmingBonus = 10;
    int FishingBonus = 10;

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

        ctz.Trading_Bonus += TradingBonus;
        ctz.Trade += TradingBonus;

        ctz.Farming_Bonus += FarmingBonus;
        ctz.Farming += FarmingBonus;

        ctz.Fishing_Bonus += FishingBonus;
        ctz.Fishing += FishingBonus;
    }
}
