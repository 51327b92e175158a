/*
 * Chooses and applies the game difficulty. ChangeDifficulty records a pending level picked in the
 * UI and asks the user to confirm it. ApplyDifficultyOptions then saves that level, switches enemy
 * waves on or off, and rescales the wave, eating and resource intervals. The two calls share
 * NewDifficulty, so applying always acts on whatever ChangeDifficulty last stored. Once pacific
 * has been applied, ChangeDifficulty turns down every other level and only advises the user.
 */
using EasyBuildSystem.Scripts.Internal.Components.Collection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SQL.Tablas;

public class DifficultyController : MonoBehaviour
{
    /// <summary>
    /// Level in effect after the last ApplyDifficultyOptions; ChangeDifficulty tests this applied
    /// level, not the pending one, for pacific.
    /// </summary>
    private Difficulty actualDifficulty;
    /// <summary>
    /// Pending level set by ChangeDifficulty: 0 pacific, 1 normal, 2 hard, as
    /// ApplyDifficultyOptions maps them.
    /// </summary>
    public int NewDifficulty;
    private float enemyWaveIntervalMultiplier = 1;
    private float resourceIntervalMultiplier = 1;
    private float eatIntervalMultiplier = 1;
    /// <summary>
    /// Intervals as read on the first apply. Every later apply multiplies these rather than the
    /// current values, so multipliers never compound.
    /// </summary>
    private int baseWaveInterval;
    private float baseEatInterval;
    private float baseResourceInterval;

    public void ChangeDifficulty(int difOption)
    {
        if (actualDifficulty != Difficulty.PACIFIC)
        {
            // Picking the level that is already pending does nothing, so the confirmation panel is
            // not shown again for the same choice.
            if (NewDifficulty != difOption)
            {
                switch (difOption)
                {
                    case 0:
                        NewDifficulty = 0;
                        break;
                    case 1:
                        NewDifficulty = 1;
                        break;
                    case 2:
                        NewDifficulty = 2;
                        break;
                }
                // The flag passed to the panel is true only for option 0, pacific; picking 2, for
                // example, shows it with false.
                if (difOption != 0)
                {
                    GameController.Instance.uIC.ShowDifficultyChangeConfirmationPannel(false);
                }
                else
                {
                    GameController.Instance.uIC.ShowDifficultyChangeConfirmationPannel(true);
                }
            }
        }
        else
        {
            if(difOption != 0)
            GameController.Instance.uIC.AdviseToUser(GameController.Instance.textManager.GetTextFromEnum(Text_Enums.USER_ADVISE_CANT_CHANGE_PACIFIC));
        }
    }

    public void ApplyDifficultyOptions()
    {
        // Stores the pending level through gameOptions before any gameplay change is made.
        GameController.Instance.gameOptions.UpdateDifficulty(NewDifficulty);
        switch(NewDifficulty)
        {
            case 0:
                actualDifficulty = Difficulty.PACIFIC;
                if (GameController.Instance.enemyControl.kingdomUnderAttack)
                {
                    // Walks the list backwards, so the indexes still to visit stay valid if DieNow
                    // removes the enemy from EnemyList.
                    for (int i = GameController.Instance.enemyControl.EnemyList.Count - 1; i >= 0; i--)
                    {
                        GameController.Instance.enemyControl.EnemyList[i].DieNow();
                    }
                }
                // Disabling the component alone does not stop running coroutines, so they are
                // stopped here to keep waves from arriving in pacific mode. That stops the attack
                // alert's hiding too, so the alert is hidden here.
                GameController.Instance.enemyControl.enabled = false;
                GameController.Instance.enemyControl.StopAllCoroutines();
                GameController.Instance.enemyControl.KingdomUnderAttackAlert.SetActive(false);

                break;
            case 1:
                actualDifficulty = Difficulty.NORMAL;
                //Enable enemy wave
                GameController.Instance.enemyControl.enabled = true;
                // Normal sets all three multipliers to 1, which restores the base intervals.
                enemyWaveIntervalMultiplier = 1;
                resourceIntervalMultiplier = 1;
                eatIntervalMultiplier = 1;
                break;
            case 2:
                actualDifficulty = Difficulty.HARD;
                GameController.Instance.enemyControl.enabled = true;
                // Hard shortens the wave interval (0.75) and the eat interval (0.5), and makes the
                // resource interval 1.5 times longer.
                enemyWaveIntervalMultiplier = 0.75f;
                resourceIntervalMultiplier = 1.5f;
                eatIntervalMultiplier = 0.5f;
                break;
        }
        // The multipliers act on the intervals the game started with, so each level gives its own
        // rates whatever came before. Pacific keeps the previous multipliers.
        if (baseEatInterval == 0)
        {
            // A baseEatInterval of 0 means the bases have not been captured yet, so they are read
            // from the controllers on the first call and kept afterwards.
            baseWaveInterval = GameController.Instance.enemyControl.autowaveInterval_minutes;
            baseEatInterval = GameController.Instance.citizControl.EatInterval;
            baseResourceInterval = GameController.Instance.buildingControl.ResourcesAcumulationInterval;
        }
        // The wave interval is a whole number of minutes, so the product is truncated: a base of 5
        // on hard gives (int)3.75 = 3 minutes.
        GameController.Instance.enemyControl.autowaveInterval_minutes = (int)(baseWaveInterval * enemyWaveIntervalMultiplier);
        GameController.Instance.citizControl.EatInterval = baseEatInterval * eatIntervalMultiplier;
        GameController.Instance.buildingControl.ResourcesAcumulationInterval = baseResourceInterval * resourceIntervalMultiplier;
        // Passes the enum name, such as "HARD", to the UI.
        GameController.Instance.uIC.ChangeDifficulty(actualDifficulty.ToString());
    }
}
