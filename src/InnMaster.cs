/*
 * Skill that adds 50 to a citizen's trading bonus and Trade once; Used blocks later calls, and the
 * level gate checks the selected citizen.
 */
using UnityEngine;

public class InnMaster : SkillStats
{
    public int TradingBonus = 50;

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
    }
}
