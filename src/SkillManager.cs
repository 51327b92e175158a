/*
 * Drives citizen progression and the four-slot skill bar. Start waits for citizens and gives each
 * a loop that adds worked time and levels them through CitizenImproveSkill, which raises Level and
 * stats according to the work building; an offline variant grants a level on return. Skill slots
 * are filled from the data manager by id, unlocked by level and have their passives applied, while
 * icons are drawn by LoadSkillIcons and refreshed each second from the cooldown counters the skill
 * classes advance.
 */
using UnityEngine;
using System.Collections;

public class SkillManager : MonoBehaviour
{
    /// <summary>
    /// Assigned by Start after its 3-second wait; CitizenImproveSkillOffline and
    /// UpdateActiveSkillIcons read it, so they need Start to have reached that point.
    /// </summary>
    private CitizenController cz;
    private int levelCap;
    /// <summary>
    /// Pool whose InstantiateAPS spawns skill effects, given the skill's Name, position and
    /// rotation.
    /// </summary>
    public PoolingSystem SkillsPoolingSystem;

    //Skillbar Elements
    public GameObject activeSkillPannel;
    /// <summary>
    /// Main icon per slot; its fillAmount shows cooldown progress from 0 to 1.
    /// </summary>
    public UnityEngine.UI.Image Sk1_image, Sk2_image, Sk3_image, Sk4_image;
    /// <summary>
    /// Ready marker, shown only when the slot's active skill is unlocked and not cooling down.
    /// </summary>
    public GameObject SK1_Activable_Image, SK2_Activable_Image, SK3_Activable_Image, SK4_Activable_Image;
    /// <summary>
    /// Second image given the skill's sprite and shown while LoadSingleIcon finds the active skill
    /// used.
    /// </summary>
    public UnityEngine.UI.Image Sk1_Img_Bck_Trns, Sk2_Img_Bck_Trns, Sk3_Img_Bck_Trns, Sk4_Img_Bck_Trns;
    /// <summary>
    /// Scaled seconds between work checks in HasBeenWorking; each check while working adds this
    /// amount to Workedtime.
    /// </summary>
    public float Skill_Check_Time = 60f;
    /// <summary>
    /// Base worked time for one level, extended by 2 per current level; CitizenImproveSkillOffline
    /// also divides minutes by it after truncating it to int.
    /// </summary>
    public float Skill_Learning_Base_Time = 60f;

    /// <summary>
    /// Level ceiling checked by CitizenImproveSkill; the same number also halts HP growth once
    /// current HP reaches it.
    /// </summary>
    public int LevelCap{ get { return this.levelCap; } set { this.levelCap = value; } }

    /// <summary>
    /// Waits 3 real-time seconds, then polls once a second until citizens exist; those present get
    /// a work-tracking loop here, recruits get theirs from CitizenController.
    /// </summary>
    IEnumerator Start()
    {
        // levelCap defaults to 0, which would block every level-up, so it is set before the first
        // yield.
        LevelCap = 150;
        yield return new WaitForSecondsRealtime(3);
        cz = this.GetComponent<CitizenController>();
        // Polls once per real second; if no citizen ever appears, this loop never ends and neither
        // work tracking nor icon refresh starts.
        while (cz.CitizenList.Count == 0)
        {
            yield return new WaitForSecondsRealtime(1);
        }
        for (int i = 0; i < cz.CitizenList.Count; i++)
        {
            StartCoroutine(HasBeenWorking(cz.CitizenList [i]));
        }
        // Icon refresh starts only once cz is assigned, since UpdateActiveSkillIcons reads it.
        StartIconUpdate(1f);
    }

    /// <summary>
    /// Runs for one citizen while its GameObject is active: every Skill_Check_Time scaled seconds
    /// it credits worked time if the citizen is working at a building id other than 0, and levels
    /// up when Workedtime exceeds Skill_Learning_Base_Time plus 2 per level.
    /// </summary>
    IEnumerator HasBeenWorking(CitizenStats citizen)
    {
        while (citizen.gameObject.activeSelf)
        {
            yield return new WaitForSeconds(Skill_Check_Time);
            if (citizen != null)
            {
                if (citizen.Working && citizen.WorkBuilding != 0)
                {
                    citizen.Workedtime += Skill_Check_Time;
                    // Strictly greater: with both times at 60, a level-0 citizen needs two checks
                    // (60 is not above 60, 120 is), and one at level 30 needs three (threshold
                    // 120). Any excess is dropped when Workedtime resets to 0.
                    if (citizen.Workedtime > (Skill_Learning_Base_Time + (citizen.Level * 2)))
                    {
                        CitizenImproveSkill(citizen);
                        citizen.Workedtime = 0f;
                    }
                }
            } else
            {
                break;
            }
        }
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Credits time away: fewer minutes than one base period (60 by default) change nothing.
    /// Otherwise each currently working citizen gets one CitizenImproveSkill call.
    /// </summary>
    public void CitizenImproveSkillOffline(int minutesoffline)
    {
        int levelsup = minutesoffline / (int)Skill_Learning_Base_Time;
        if (levelsup > 0)
        {
            for (int i = 0; i < cz.CitizenList.Count; i++)
            {
                if (cz.CitizenList [i].Working)
                {
                    // levelsup only feeds the log: 150 minutes at level 5 gives 2 × 2 + 2 × 5 =
                    // 14, yet the citizen still gains one level.
                    levelsup = ((minutesoffline / (int)Skill_Learning_Base_Time) * 2) + (2 * cz.CitizenList [i].Level);
                    if (levelsup > 0)
                    {
                        CitizenImproveSkill(cz.CitizenList [i]);
                        Debug.Log("CitizenLEVELUP!!!!   " + cz.CitizenList [i].Name + "Levels Increased = " + levelsup);
                    }
                }
            }
        }
    }

    /////////////////////////////////////////////////
    ///For each working citizen every SkillCheckTime, his skills are revisited to level them up.
    public void CitizenImproveSkill(CitizenStats ctz)
    {
        // At or above LevelCap the call does nothing, so repeated calls cannot push Level past it.
        if (ctz.Level < LevelCap)
        {
            // Used without a null check, so ctz.WorkBuilding must resolve to a building.
            BuildingStats thisBuilding = Singleton<GameController>.Instance.buildingControl.GetBuildingById(ctz.WorkBuilding);
            ctz.Level += 1;

            // Sends one GameAnalytics design event per level reached, named with the new level.
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Citizen Reached Level " + ctz.Level); // Citizen reach Level personal analytic to monitor citizen loses

            // Each check is independent, so a building yielding several resources raises every
            // matching stat; name tests are case-sensitive substring searches.
            if (thisBuilding.Food > 0)
            {
                ctz.Farming += 1;
            }
            if (thisBuilding.Name.Contains("DOCK"))
            {
                ctz.Fishing += 1;
            }
            if (thisBuilding.Wood > 0)
            {
                ctz.Gathering += 1;
            }
            if (thisBuilding.Stone > 0 || thisBuilding.Iron > 0)
            {
                ctz.Mining += 1;
            }
            // Gold decides the branch: a gold-producing MARKET, INN, STABLE or TOURNAMENT raises
            // Trade, while a TOURNAMENT without gold raises Combat instead, and the training field
            // and forge count only when the building yields no gold.
            if (thisBuilding.Gold > 0)
            {
                if (thisBuilding.Name.Contains("MARKET") || thisBuilding.Name.Contains("INN") ||
                    thisBuilding.Name.Contains("STABLE") || thisBuilding.Name.Contains("TOURNAMENT"))
                {
                    ctz.Trade += 1;
                }
            } else
            {
                if (thisBuilding.Name.Contains("TRAININGFIELD"))
                {
                    ctz.Combat += 2;
                    ctz.HP += 1;
                }
                if (thisBuilding.Name.Contains("TOURNAMENT"))
                {
                    ctz.Combat += 1;
                }
                if (thisBuilding.Name.Contains("FORGE"))
                {
                    ctz.Craft += 1;
                }
            }

            // HP growth stops once current HP reaches LevelCap. Below that, max HP rises by one
            // and current HP heals one only if it was below max: 90/100 becomes 91/101, while
            // 100/100 becomes 100/101.
            if (ctz.HP < LevelCap)
            {
                if (ctz.HP < ctz.GetMaxHP())
                {
                    ctz.HP += 1;
                }
                ctz.SetMaxHP(ctz.GetMaxHP() + 1);
            }

            // Refreshes the citizen's displayed info after every stat change above.
            Singleton<GameController>.Instance.citizControl.UpdateCitizenInfo(ctz);              
        }
    }

    /// <summary>
    /// Fills all four slots, then applies passives; the order matters because
    /// ActivatePasiveClassSkills reads the Pasive flag that LoadCitizenSingleSkill sets.
    /// </summary>
    public void LoadCitizenClassSkills(CitizenStats cs)
    {
        LoadCitizenSingleSkill(cs, cs.sK1Id, cs.Sk1);
        LoadCitizenSingleSkill(cs, cs.sK2Id, cs.Sk2);
        LoadCitizenSingleSkill(cs, cs.sK3Id, cs.Sk3);
        LoadCitizenSingleSkill(cs, cs.sK4Id, cs.Sk4);
        ActivatePasiveClassSkills(cs);
    }

    /// <summary>
    /// Copies name, passive flag, cooldown and unlock level from dM.skills by id and zeroes the
    /// cooldown counter; Used, Unlocked and Icon keep their current values.
    /// </summary>
    private void LoadCitizenSingleSkill(CitizenStats cstats, int sk, SkillStats sk_stats)
    {
        sk_stats.Id = sk;
        sk_stats.Name = Singleton<GameController>.Instance.dM.skills[sk].Name;
        sk_stats.Pasive = Singleton<GameController>.Instance.dM.skills[sk].Pasive;
        sk_stats.Cooldown = Singleton<GameController>.Instance.dM.skills[sk].Cooldown;
        sk_stats.CooldownCounter = 0;
        sk_stats.LevelUnlock = Singleton<GameController>.Instance.dM.skills[sk].LevelUnlock;
    }

    /// <summary>
    /// Calling this again does not stack bonuses for skills such as ElderMiner or InnMaster, since
    /// each sets Used on its first effect and ignores activation afterwards. Their level gate reads
    /// the selected citizen, so the effect lands only when that citizen's level meets LevelUnlock.
    /// </summary>
    private void ActivatePasiveClassSkills(CitizenStats cs)
    {
        if (cs.Sk1.Pasive == true && cs.Sk1.Unlocked == true)
        {
            cs.Sk1.SkillEfect_User_Activation(cs);
        }
        if (cs.Sk2.Pasive == true && cs.Sk2.Unlocked == true)
        {
            cs.Sk2.SkillEfect_User_Activation(cs);
            Debug.Log("UNA HABILIDAD PASIVA!!!!!!!!");
        }
        if (cs.Sk3.Pasive == true && cs.Sk3.Unlocked == true)
        {
            cs.Sk3.SkillEfect_User_Activation(cs);
        }
        if (cs.Sk4.Pasive == true && cs.Sk4.Unlocked == true)
        {
            cs.Sk4.SkillEfect_User_Activation(cs);
        }
    }

    /// <summary>
    /// Marks each still-locked slot unlocked once Level reaches its LevelUnlock, then applies
    /// passives so a newly unlocked one takes effect at once. Nothing here relocks a slot.
    /// </summary>
    public void CheckNewUnlockedSkills(CitizenStats cs)
    {
        if (cs.Sk1.Unlocked == false)
        {
            CheckUnlockSkill(cs, cs.Sk1);
        }
        if (cs.Sk2.Unlocked == false)
        {
            CheckUnlockSkill(cs, cs.Sk2);
        }
        if (cs.Sk3.Unlocked == false)
        {
            CheckUnlockSkill(cs, cs.Sk3);
        }
        if (cs.Sk4.Unlocked == false)
        {
            CheckUnlockSkill(cs, cs.Sk4);
        }
        ActivatePasiveClassSkills(cs);
    }

    private void CheckUnlockSkill(CitizenStats cs, SkillStats sk)
    {
        if (sk.LevelUnlock <= cs.Level)
        {
            sk.Unlocked = true;
        }
    }

    /// <summary>
    /// Redraws all four slot icons in full; UpdateActiveSkillIcons afterwards only adjusts fill and
    /// the ready marker.
    /// </summary>
    public void LoadSkillIcons(CitizenStats cit_stats)
    {
        LoadSingleIcon(1, cit_stats.Sk1);
        LoadSingleIcon(2, cit_stats.Sk2);
        LoadSingleIcon(3, cit_stats.Sk3);
        LoadSingleIcon(4, cit_stats.Sk4);
    }

    /// <summary>
    /// Same steps for slot numbers 1 to 4; any other number does nothing. A locked slot turns
    /// transparent with zero fill, a passive shows full fill, a used active fills by
    /// CooldownCounter / Cooldown (4.1 / 10 gives 0.41) with its backdrop shown, and a ready active
    /// shows its marker.
    /// </summary>
    private void LoadSingleIcon(int num, SkillStats sk_stats)
    {
        // Starts full so the ready case keeps a full icon without setting it again.
        float fillnum = 1f;
        Color alpha_null = new Color(0f, 0f, 0f, 0f);

        switch (num)
        {
            case 1:
                this.Sk1_Img_Bck_Trns.gameObject.SetActive(false);
                if (!sk_stats.Unlocked)
                {
                    this.Sk1_image.color = alpha_null;
                    fillnum = 0f;
                    SK1_Activable_Image.SetActive(false);
                } else
                {
                    this.Sk1_image.sprite = sk_stats.Icon.sprite;
                    if (sk_stats.Pasive)
                    {
                        SK1_Activable_Image.SetActive(false);
                        fillnum = 1f;
                    } else if (sk_stats.Used)
                    {
                        Sk1_Img_Bck_Trns.sprite = sk_stats.Icon.sprite;
                        this.Sk1_Img_Bck_Trns.gameObject.SetActive(true);
                        fillnum = sk_stats.CooldownCounter / sk_stats.Cooldown;
                        SK1_Activable_Image.SetActive(false);
                    } else
                    {
                        SK1_Activable_Image.SetActive(true);
                    }
                    this.Sk1_image.color = new Color(255, 255, 255, 255);
                }
                this.Sk1_image.fillAmount = fillnum;

                break;
            case 2:
                this.Sk2_Img_Bck_Trns.gameObject.SetActive(false);
                if (!sk_stats.Unlocked)
                {
                    this.Sk2_image.color = alpha_null;
                    fillnum = 0f;
                    SK2_Activable_Image.SetActive(false);
                } else
                {
                    this.Sk2_image.sprite = sk_stats.Icon.sprite;
                    if (sk_stats.Pasive)
                    {
                        SK2_Activable_Image.SetActive(false);
                        fillnum = 1f;
                    } else
                    {
                        if (sk_stats.Used)
                        {
                            Sk2_Img_Bck_Trns.sprite = sk_stats.Icon.sprite;
                            fillnum = sk_stats.CooldownCounter / sk_stats.Cooldown;
                            SK2_Activable_Image.SetActive(false);
                            this.Sk2_Img_Bck_Trns.gameObject.SetActive(true);
                        } else
                        {
                            SK2_Activable_Image.SetActive(true);
                        }
                    }
                    this.Sk2_image.color = new Color(255, 255, 255, 255);
                }
                this.Sk2_image.fillAmount = fillnum;
                break;
            case 3:
                this.Sk3_Img_Bck_Trns.gameObject.SetActive(false);
                if (!sk_stats.Unlocked)
                {
                    this.Sk3_image.color = alpha_null;
                    fillnum = 0f;
                    SK3_Activable_Image.SetActive(false);
                } else
                {
                    this.Sk3_image.sprite = sk_stats.Icon.sprite;
                    if (sk_stats.Pasive)
                    {
                        SK3_Activable_Image.SetActive(false);
                        fillnum = 1f;
                    } else if (sk_stats.Used)
                    {
                        Sk3_Img_Bck_Trns.sprite = sk_stats.Icon.sprite;
                        fillnum = sk_stats.CooldownCounter / sk_stats.Cooldown;
                        SK3_Activable_Image.SetActive(false);
                        this.Sk3_Img_Bck_Trns.gameObject.SetActive(true);
                    } else
                    {
                        SK3_Activable_Image.SetActive(true);
                    }
                    this.Sk3_image.color = new Color(255, 255, 255, 255);
                }
                this.Sk3_image.fillAmount = fillnum;
                break;
            case 4:
                this.Sk4_Img_Bck_Trns.gameObject.SetActive(false);
                if (!sk_stats.Unlocked)
                {
                    this.Sk4_image.color = alpha_null;
                    fillnum = 0f;
                    SK4_Activable_Image.SetActive(false);
                } else
                {
                    this.Sk4_image.sprite = sk_stats.Icon.sprite;
                    if (sk_stats.Pasive)
                    {
                        SK4_Activable_Image.SetActive(false);
                        fillnum = 1f;
                    } else if (sk_stats.Used)
                    {
                        Sk4_Img_Bck_Trns.sprite = sk_stats.Icon.sprite;
                        this.Sk4_Img_Bck_Trns.gameObject.SetActive(true);
                        fillnum = sk_stats.CooldownCounter / sk_stats.Cooldown;
                        SK4_Activable_Image.SetActive(false);
                    } else
                    {
                        SK4_Activable_Image.SetActive(true);
                    }
                    this.Sk4_image.color = new Color(255, 255, 255, 255);
                }
                this.Sk4_image.fillAmount = fillnum;
                break;
        }
    }

    private void StartIconUpdate(float  f)
    {
        StartCoroutine(Coroutine_UpdateActiveSkillIcons(f));
    }

    /// <summary>
    /// Repeats every f scaled seconds for as long as this component's GameObject stays active; with
    /// timeScale 0 the wait never completes and refreshing pauses.
    /// </summary>
    IEnumerator Coroutine_UpdateActiveSkillIcons(float f)
    {

        while (true)
        {
            yield return new WaitForSeconds(f);
            UpdateActiveSkillIcons();
        }
    }

    /// <summary>
    /// Keeps the selected citizen's active, unlocked slots in step with their cooldowns. Only the
    /// first slot also requires activeSkillPannel to be active, and cz.SelectedCitizen must be
    /// non-null.
    /// </summary>
    public void UpdateActiveSkillIcons()
    {
        if (activeSkillPannel.activeSelf && cz.SelectedCitizen.Sk1 != null)
        {
            if (cz.SelectedCitizen.Sk1.Pasive == false && cz.SelectedCitizen.Sk1.Unlocked == true)
            {
                // The skill cooldown coroutines make the counter non-zero when they start and
                // reset it to 0 when done, so 0 means ready.
                if (cz.SelectedCitizen.Sk1.CooldownCounter != 0)
                {
                    if (SK1_Activable_Image.activeSelf)
                    {
                        SK1_Activable_Image.SetActive(false);
                    }
                    Sk1_image.fillAmount = cz.SelectedCitizen.Sk1.CooldownCounter / cz.SelectedCitizen.Sk1.Cooldown;
                } else if (!SK1_Activable_Image.activeSelf)
                {
                    // The marker's state works as a flag, so fill returns to 1 only on the change
                    // back to ready.
                    SK1_Activable_Image.SetActive(true);
                    Sk1_image.fillAmount = 1f;
                }
            }
        }
        if (cz.SelectedCitizen.Sk2 != null)
        {
            if (cz.SelectedCitizen.Sk2.Pasive == false && cz.SelectedCitizen.Sk2.Unlocked == true)
            {
                if (cz.SelectedCitizen.Sk2.CooldownCounter != 0)
                {
                    if (SK2_Activable_Image.activeSelf)
                    {
                        SK2_Activable_Image.SetActive(false);
                    }
                    Sk2_image.fillAmount = cz.SelectedCitizen.Sk2.CooldownCounter / cz.SelectedCitizen.Sk2.Cooldown;
                } else if (!SK2_Activable_Image.activeSelf)
                {
                    SK2_Activable_Image.SetActive(true);
                    Sk2_image.fillAmount = 1f;
                }
            }
        }
        if (cz.SelectedCitizen.Sk3 != null)
        {
            if (cz.SelectedCitizen.Sk3.Pasive == false && cz.SelectedCitizen.Sk3.Unlocked == true)
            {
                if (cz.SelectedCitizen.Sk3.CooldownCounter != 0)
                {
                    if (SK3_Activable_Image.activeSelf)
                    {
                        SK3_Activable_Image.SetActive(false);
                    }
                    Sk3_image.fillAmount = cz.SelectedCitizen.Sk3.CooldownCounter / cz.SelectedCitizen.Sk3.Cooldown;
                } else if (!SK3_Activable_Image.activeSelf)
                {
                    SK3_Activable_Image.SetActive(true);
                    Sk3_image.fillAmount = 1f;
                }
            }
        }
        if (cz.SelectedCitizen.Sk4 != null)
        {
            if (cz.SelectedCitizen.Sk4.Pasive == false && cz.SelectedCitizen.Sk4.Unlocked == true)
            {
                if (cz.SelectedCitizen.Sk4.CooldownCounter != 0)
                {
                    if (SK4_Activable_Image.activeSelf)
                    {
                        SK4_Activable_Image.SetActive(false);
                    }
                    Sk4_image.fillAmount = cz.SelectedCitizen.Sk4.CooldownCounter / cz.SelectedCitizen.Sk4.Cooldown;
                } else if (!SK4_Activable_Image.activeSelf)
                {
                    SK4_Activable_Image.SetActive(true);
                    Sk4_image.fillAmount = 1f;
                }
            }
        }
    }
}
