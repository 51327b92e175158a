/*
 * Shows timed kingdom events with two answers and applies each answer's gains and costs to the
 * kingdom. LoadEvents copies database rows into EventStats components that fill Events. The
 * EventSpawner coroutine, started in Start, waits for a quiet moment and calls NewEvent, which
 * draws a random event that passes EventConditions and opens the panels. An answer goes to
 * EventOption, which sets the resolution text and calls ActivateRewards, either at once or after
 * WaitForAdResult. ActivateRewards fills four shared reward slots, starts one ApplyRewards
 * coroutine per nonzero reward, then ApplyRewardsDB. The reward codes 1 to 24 mean the same kind
 * in CheckRewards, RewardImages and ApplyRewards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SQL.Tablas;
using GameAnalyticsSDK;

/// <summary>
/// The EventStats components made in LoadEvents are added to this object and read back from it with
/// GetComponents, so this component and its events share one GameObject.
/// </summary>
public class InGameEventManager : MonoBehaviour {

    /// <summary>
    /// Seconds before the first event and between spawns. With the default 20, the first event
    /// comes no sooner than 20 seconds after Start, and each later one at least 20 seconds after
    /// the one before.
    /// </summary>
    public float EventInterval = 20f;

    /// <summary>
    /// NewEvent opens this window and sets which of its parts are visible.
    /// </summary>
    public GameObject EventPannel;
    public GameObject Answer1Pannel;
    public GameObject Answer2Pannel;
    public GameObject RewardsPannel;
    public GameObject EventAdsPannel;
    /// <summary>
    /// CloseEvent is hidden each time an event spawns and shown again once an answer is chosen, so
    /// it appears only after an answer.
    /// </summary>
    public GameObject CloseEvent;

    public Text MainEventText;
    public Text Answer1Text;
    public Text Answer2Text;
    /// <summary>
    /// The four text slots pair with the four image slots below. Both answers share them: answer 1
    /// fills them from Reward1 to Reward4, answer 2 from Reward5 to Reward8.
    /// </summary>
    public Text Reward1Text;
    public Text Reward2Text;
    public Text Reward3Text;
    public Text Reward4Text;

    public Image Reward1Image;
    public Image Reward2Image;
    public Image Reward3Image;
    public Image Reward4Image;
    /// <summary>
    /// RewardImages picks these sprites by reward code: Food is 1 through CannonBall 11, the mounts
    /// are 12 to 17, Happiness is 18, and the citizen kinds are 19 to 24.
    /// </summary>
    public Sprite Food;
    public Sprite Wood;
    public Sprite Stone;
    public Sprite Iron;
    public Sprite Gold;
    public Sprite Citizens;
    public Sprite Soldiers;
    public Sprite Potions;
    public Sprite Beer;
    public Sprite Mushrooms;
    public Sprite CannonBall;

    public Sprite Horse;
    public Sprite BlackHorse;
    public Sprite ArmoredHorse;
    public Sprite Stag;
    public Sprite Boar;
    public Sprite Chobobo;

    public Sprite Happiness;
    public Sprite Captain;
    public Sprite Miner;
    public Sprite Wizard;
    public Sprite Skeleton;
    public Sprite OrcFarmer;
    public Sprite Ranger;


    /// <summary>
    /// After LoadEvents this holds the caller's own list object, not a copy. Start replaces it with
    /// an empty list.
    /// </summary>
    public List<KingdomEvents> DBEvents;
    /// <summary>
    /// The pool NewEvent draws from. It must hold at least one event before NewEvent runs, because
    /// an empty list gives index 0, which is out of range.
    /// </summary>
    public List<EventStats> Events;

    /// <summary>
    /// The event on screen. EventOption, WaitForAdResult and ActivateRewards read its texts and
    /// rewards, so it has to stay the same until the chosen answer's rewards are applied.
    /// </summary>
    private EventStats actualEvent = new EventStats();
    /// <summary>
    /// GetComponents fills this in LoadEvents, and entry i receives row i of kingdom_events.
    /// </summary>
    private EventStats[] evStats;

    /// <summary>
    /// Created once, so the waiting loop in EventSpawner reuses one WaitForSeconds instead of
    /// making a new one on each check.
    /// </summary>
    private YieldInstruction wait10Seconds = new WaitForSeconds(10f);

    /// <summary>
    /// Id of the last event shown. It starts at 0, so on the first draw an event with Id 0 also
    /// counts as a repeat and triggers the redraw.
    /// </summary>
    private int lastevent;

    /// <summary>
    /// WaitForAdResult polls this flag. EventOption sets it to false before starting an ad, so a
    /// true left over from an earlier ad cannot end the new wait at once.
    /// </summary>
    public bool adCompleted;



    // Use this for initialization
    private void Start()
    {
        // GetComponent returns the first EventStats on this object, or null if there is none yet.
        // NewEvent later replaces it with a drawn event.
        actualEvent = GetComponent<EventStats>();
        // Start makes fresh, empty lists, so LoadEvents must run after Start; rows loaded before
        // this point would be thrown away here.
        DBEvents = new List<KingdomEvents>();
        Events = new List<EventStats>();
        // EventSpawner runs for the life of the object, since its outer loop never exits.
        StartCoroutine(EventSpawner());
    }

    private IEnumerator EventSpawner()
    {
        yield return new WaitForSeconds(EventInterval);
        while (true)
        {
            // Events only start while no menu, tutorial, building placement or attack is active.
            // Each check repeats after wait10Seconds.
            while (GameController.Instance.inputControl.GetMenusState() || GameController.Instance.uIC.TutorialActive || GameController.Instance.buildingControl.BuildingInPlacement || GameController.Instance.enemyControl.kingdomUnderAttack)
            {
                yield return wait10Seconds;
            }
            // CloseEvent is hidden after NewEvent has opened the panels. The next interval then
            // begins at once and does not wait for the player's answer.
            NewEvent();
            CloseEvent.SetActive(false);
            yield return new WaitForSeconds(EventInterval);
        }      
    }

    public void LoadEvents(List<KingdomEvents> kingdom_events)
    {
        // Adds one EventStats per row. Each call adds more components and appends to Events, which
        // is not cleared here, so calling it twice keeps both sets.
        for(int i = 0; i < kingdom_events.Count; i++)
        {
            gameObject.AddComponent<EventStats>();
        }

        evStats = new EventStats[kingdom_events.Count];
        // GetComponents returns every EventStats on this object, including any that existed before
        // this call. The array can therefore be longer than kingdom_events, and only its first
        // Count entries are filled below.
        evStats = GetComponents<EventStats>();

        DBEvents = kingdom_events;

        // Fields are copied one to one. Rewards 1 to 4 and their amounts belong to answer 1 and
        // rewards 5 to 8 to answer 2, which is how ActivateRewards reads them.
        for (int i = 0; i < kingdom_events.Count; i++)
        {
            evStats[i].Id = kingdom_events[i].Id;
            evStats[i].Description = kingdom_events[i].Description;

            evStats[i].Option1 = kingdom_events[i].Option1;
            evStats[i].Option2 = kingdom_events[i].Option2;

            evStats[i].Resolution1 = kingdom_events[i].Resolution1;
            evStats[i].Resolution2 = kingdom_events[i].Resolution2;

            evStats[i].Reward1 = kingdom_events[i].Reward1;
            evStats[i].Reward2 = kingdom_events[i].Reward2;
            evStats[i].Reward3 = kingdom_events[i].Reward3;
            evStats[i].Reward4 = kingdom_events[i].Reward4;
            evStats[i].Reward5 = kingdom_events[i].Reward5;
            evStats[i].Reward6 = kingdom_events[i].Reward6;
            evStats[i].Reward7 = kingdom_events[i].Reward7;
            evStats[i].Reward8 = kingdom_events[i].Reward8;

            evStats[i].Reward1Amount = kingdom_events[i].Reward1Amount;
            evStats[i].Reward2Amount = kingdom_events[i].Reward2Amount;
            evStats[i].Reward3Amount = kingdom_events[i].Reward3Amount;
            evStats[i].Reward4Amount = kingdom_events[i].Reward4Amount;
            evStats[i].Reward5Amount = kingdom_events[i].Reward5Amount;
            evStats[i].Reward6Amount = kingdom_events[i].Reward6Amount;
            evStats[i].Reward7Amount = kingdom_events[i].Reward7Amount;
            evStats[i].Reward8Amount = kingdom_events[i].Reward8Amount;

            // EventAds marks events whose first answer plays a rewarded video before its rewards
            // are given.
            evStats[i].EventAds = kingdom_events[i].EventAds;

            Events.Add(evStats[i]);
        }
    }

    public void NewEvent()
    {
        // Random.Range with int arguments leaves out the upper bound, so the index runs from 0 to
        // Count - 1; with three events it is 0, 1 or 2.
        actualEvent = Events[Random.Range(0, Events.Count)];
        Debug.Log("NewEvent_ID " + actualEvent.Id);
        // When the drawn event fails its conditions, the else branch calls NewEvent again. Drawing
        // repeats until some event passes, and each failed try adds one more call to the stack.
        if (EventConditions(actualEvent) == true)
        {
            // A repeat of the previous event triggers one redraw, kept only when it passes
            // EventConditions. The second pick can still match lastevent.
            if (actualEvent.Id == lastevent)
            {
                EventStats redraw = Events[Random.Range(0, Events.Count)];
                actualEvent = EventConditions(redraw) ? redraw : actualEvent;
            }
            // Records the event that is finally shown, including a repeat kept because its redraw
            // failed.
            lastevent = actualEvent.Id;

            // Description and both options go through textManager.GetTextFromString before they
            // are shown.
            MainEventText.text = GameController.Instance.textManager.GetTextFromString(actualEvent.Description);
            Answer1Text.text = GameController.Instance.textManager.GetTextFromString(actualEvent.Option1);
            Answer2Text.text = GameController.Instance.textManager.GetTextFromString(actualEvent.Option2);

            // The ad panel is shown only for events flagged with EventAds.
            if (actualEvent.EventAds == true)
            {
                EventAdsPannel.SetActive(true);
            }
            else EventAdsPannel.SetActive(false);

            // The reward slots stay hidden and both answers are offered until EventOption runs.
            RewardsPannel.SetActive(false);
            Answer1Pannel.SetActive(true);
            Answer2Pannel.SetActive(true);

            EventPannel.SetActive(true);
            GameController.Instance.inputControl.ActivateMenu(true);
        }
        else
        {
            NewEvent();
        }
    }

    /// <summary>
    /// Only negative amounts, the costs, are checked, and all eight slots are included. An event is
    /// therefore shown only when the kingdom can pay the costs of both answers, and gains never
    /// block it. The first cost it cannot pay returns false at once. For example, with Reward3 = 2
    /// (Wood), Reward3Amount = -50 and 30 wood owned, CheckRewards gives false because 30 is below
    /// 50.
    /// </summary>
    private bool EventConditions(EventStats checkstats)
    {
        Debug.Log("Checking_Event_stats_" + checkstats.Id);
        bool cond = true;

        if (checkstats.Reward1Amount < 0)
        {
            cond = CheckRewards(checkstats.Reward1, checkstats.Reward1Amount);
            if (cond == false)
            {
                return cond;
            }
        }

        if (checkstats.Reward2Amount < 0)
        {
            cond = CheckRewards(checkstats.Reward2, checkstats.Reward2Amount);
            if (cond == false)
            {
                return cond;
            }
        }

        if (checkstats.Reward3Amount < 0)
        {
            cond = CheckRewards(checkstats.Reward3, checkstats.Reward3Amount);
            if (cond == false)
            {
                return cond;
            }
        }

        if (checkstats.Reward4Amount < 0)
        {
            cond = CheckRewards(checkstats.Reward4, checkstats.Reward4Amount);
            if (cond == false)
            {
                return cond;
            }
        }

        if (checkstats.Reward5Amount < 0)
        {
            cond = CheckRewards(checkstats.Reward5, checkstats.Reward5Amount);
            if (cond == false)
            {
                return cond;
            }
        }

        if (checkstats.Reward6Amount < 0)
        {
            cond = CheckRewards(checkstats.Reward6, checkstats.Reward6Amount);
            if (cond == false)
            {
                return cond;
            }
        }

        if (checkstats.Reward7Amount < 0)
        {
            cond = CheckRewards(checkstats.Reward7, checkstats.Reward7Amount);
            if (cond == false)
            {
                return cond;
            }
        }

        if (checkstats.Reward8Amount < 0)
        {
            cond = CheckRewards(checkstats.Reward8, checkstats.Reward8Amount);
            if (cond == false)
            {
                return cond;
            }
        }

        // If no amount is negative, cond stays true and the event passes.
        return cond;

    }

    /// <summary>
    /// An unknown kind leaves amountowned at 0. amount is the negative cost, so the kingdom must own
    /// at least -amount.
    /// </summary>
    private bool CheckRewards(int kind, int amount)
    {
        bool cond = true;
        int amountowned = 0;
        switch(kind)
        {
            case 1:
                amountowned = GameController.Instance.kingdomControl.Food;
                break;
            case 2:
                amountowned = GameController.Instance.kingdomControl.Wood;
                break;
            case 3:
                amountowned = GameController.Instance.kingdomControl.Stone;
                break;
            case 4:
                amountowned = GameController.Instance.kingdomControl.Iron;
                break;
            case 5:
                amountowned = GameController.Instance.kingdomControl.Gold;
                break;
            case 6:
                // Code 6 counts every citizen, while code 7 counts only soldiers.
                amountowned = GameController.Instance.citizControl.CitizenData.Count;
                break;
            case 7:
                amountowned = GameController.Instance.citizControl.GetCitizenAmountByKind(CitizenKind.Soldier);
                break;
            case 8:
                amountowned = GameController.Instance.kingdomControl.Potions;
                break;
            case 9:
                amountowned = GameController.Instance.kingdomControl.Beer;
                break;
            case 10:
                amountowned = GameController.Instance.kingdomControl.Mushrooms;
                break;
            case 11:
                amountowned = GameController.Instance.kingdomControl.CanonBalls;
                break;
            // Codes 12 to 17 all compare against the single Mounts total, not against the count of
            // that one mount type.
            case 12:
            case 13:
            case 14:
            case 15:
            case 16:
            case 17:
                amountowned = GameController.Instance.kingdomControl.Mounts;
                break;
            case 18:
                // Code 18 is the average happiness, using integer division: happiness values 50
                // and 71 give 121 / 2 = 60. With no citizens the division is skipped and the value
                // stays 0.
                int sum = 0;
                for(int i = 0; i < GameController.Instance.citizControl.CitizenData.Count; i++)
                {
                    sum += GameController.Instance.citizControl.CitizenData[i].Happiness;
                }
                if (GameController.Instance.citizControl.CitizenData.Count > 0)
                {
                    sum /= GameController.Instance.citizControl.CitizenData.Count;
                }
                amountowned = sum;
                break;
            case 19:
                amountowned = GameController.Instance.citizControl.GetCitizenAmountByKind(CitizenKind.Captain);
                break;
            case 20:
                amountowned = GameController.Instance.citizControl.GetCitizenAmountByKind(CitizenKind.Miner);
                break;
            case 21:
                amountowned = GameController.Instance.citizControl.GetCitizenAmountByKind(CitizenKind.Wizard);
                break;
            case 22:
                amountowned = GameController.Instance.citizControl.GetCitizenAmountByKind(CitizenKind.Skeleton);
                break;
            case 23:
                amountowned = GameController.Instance.citizControl.GetCitizenAmountByKind(CitizenKind.OrcFarmer);
                break;
            case 24:
                amountowned = GameController.Instance.citizControl.GetCitizenAmountByKind(CitizenKind.Ranger);
                break;
        }

        // Owning exactly the cost passes. With 10 owned and amount -10, the test 10 < 10 is false,
        // so cond stays true.
        if(amountowned < -amount)
        {
            cond = false;
        }

        return cond;
    }

    /// <summary>
    /// opt 1 runs the first answer and opt 2 the second. Any other value only changes the panels
    /// below.
    /// </summary>
    public void EventOption(int opt)
    {
        switch(opt)
        {
            case 1:
                adCompleted = false;
                MainEventText.text = GameController.Instance.textManager.GetTextFromString(actualEvent.Resolution1);
                if (actualEvent.EventAds == true)
                {
                    GameController.Instance.Ads.ShowRewardedVideo();
                    // The coroutine is started by name, so that StopCoroutine with the same name
                    // can end a waiter left from an earlier answer. Only one waiter runs after
                    // this.
                    StopCoroutine("WaitForAdResult");
                    StartCoroutine("WaitForAdResult");
                }
                else
                {
                    // Without an ad, answer 1's rewards are applied at once.
                    ActivateRewards(1);
                    RewardsPannel.SetActive(true);
                    Answer1Pannel.SetActive(false);
                    Answer2Pannel.SetActive(false);
                    CloseEvent.SetActive(true);
                }
                break;
            case 2:
                // Answer 2 never plays an ad; its rewards are applied right after this switch.
                MainEventText.text = GameController.Instance.textManager.GetTextFromString(actualEvent.Resolution2);
                break;
        }

        if(opt == 2)
        {
            ActivateRewards(opt);
        }
        
        // These lines run for every opt, including the ad path, so both answers are hidden and the
        // reward panel opens as soon as any answer is chosen, before a video has ended.
        CloseEvent.SetActive(true);
        RewardsPannel.SetActive(true);
        Answer1Pannel.SetActive(false);
        Answer2Pannel.SetActive(false);
    }

    private IEnumerator WaitForAdResult()
    {

        // The flag is checked every 15 seconds, so the rewards appear at least 15 seconds after
        // the ad starts. The coroutine keeps waiting until adCompleted becomes true, unless a later
        // ad answer replaces it.
        while (!adCompleted) 
        {
            yield return new WaitForSeconds(15f);
            if (adCompleted == true)
            {
                break;
            }
        }

        // Applies only answer 1's rewards, since answer 2 never starts this coroutine.
        ActivateRewards(1);
        RewardsPannel.SetActive(true);
        Answer1Pannel.SetActive(false);
        Answer2Pannel.SetActive(false);
        CloseEvent.SetActive(true);
        // Sends a GameAnalytics design event each time rewards are given after an ad.
        GameAnalytics.NewDesignEvent("Advertisement Finished: Events");
    }

    /// <summary>
    /// Slot n shows the nth reward of the chosen answer. If the first amount is zero, all four
    /// slots are hidden and nothing is applied, even when later amounts are nonzero. A later zero
    /// hides its own slot and those after it, but each later slot is checked again: amounts 5, 0,
    /// 3, 0 show slots 1 and 3 and hide slots 2 and 4.
    /// </summary>
    private void ActivateRewards(int opt)
    {
        switch (opt)
        {
            case 1:
                if (actualEvent.Reward1Amount != 0)
                {
                    Reward1Text.text = actualEvent.Reward1Amount.ToString();
                    RewardImages(Reward1Image, actualEvent.Reward1);
                    Reward1Text.gameObject.SetActive(true);
                    Reward1Image.gameObject.SetActive(true);
                    // Each nonzero reward gets its own ApplyRewards coroutine. They all start now
                    // and run side by side, each waiting 1 second before it changes anything.
                    StartCoroutine(ApplyRewards(actualEvent.Reward1, actualEvent.Reward1Amount));
                    if (actualEvent.Reward2Amount != 0)
                    {
                        Reward2Text.text = actualEvent.Reward2Amount.ToString();
                        RewardImages(Reward2Image, actualEvent.Reward2);
                        Reward2Text.gameObject.SetActive(true);
                        Reward2Image.gameObject.SetActive(true);
                        StartCoroutine(ApplyRewards(actualEvent.Reward2, actualEvent.Reward2Amount));
                    }
                    else
                    {
                        Reward2Text.gameObject.SetActive(false);
                        Reward2Image.gameObject.SetActive(false);
                        Reward3Text.gameObject.SetActive(false);
                        Reward3Image.gameObject.SetActive(false);
                        Reward4Text.gameObject.SetActive(false);
                        Reward4Image.gameObject.SetActive(false);
                    }

                    if (actualEvent.Reward3Amount != 0)
                    {
                        Reward3Text.text = actualEvent.Reward3Amount.ToString();
                        RewardImages(Reward3Image, actualEvent.Reward3);
                        Reward3Text.gameObject.SetActive(true);
                        Reward3Image.gameObject.SetActive(true);
                        StartCoroutine(ApplyRewards(actualEvent.Reward3, actualEvent.Reward3Amount));
                    }
                    else
                    {
                        Reward3Text.gameObject.SetActive(false);
                        Reward3Image.gameObject.SetActive(false);
                        Reward4Text.gameObject.SetActive(false);
                        Reward4Image.gameObject.SetActive(false);
                    }
                    if (actualEvent.Reward4Amount != 0)
                    {
                        Reward4Text.text = actualEvent.Reward4Amount.ToString();
                        RewardImages(Reward4Image, actualEvent.Reward4);
                        Reward4Text.gameObject.SetActive(true);
                        Reward4Image.gameObject.SetActive(true);
                        StartCoroutine(ApplyRewards(actualEvent.Reward4, actualEvent.Reward4Amount));
                    }
                    else
                    {
                        Reward4Text.gameObject.SetActive(false);
                        Reward4Image.gameObject.SetActive(false);
                    }
                }
                else
                {
                    Reward1Text.gameObject.SetActive(false);
                    Reward1Image.gameObject.SetActive(false);
                    Reward2Text.gameObject.SetActive(false);
                    Reward2Image.gameObject.SetActive(false);
                    Reward3Text.gameObject.SetActive(false);
                    Reward3Image.gameObject.SetActive(false);
                    Reward4Text.gameObject.SetActive(false);
                    Reward4Image.gameObject.SetActive(false);
                }
                break;
            case 2:
                // Answer 2 reuses the same four slots for Reward5 to Reward8.
                if (actualEvent.Reward5Amount != 0)
                {
                    Reward1Text.text = actualEvent.Reward5Amount.ToString();
                    RewardImages(Reward1Image, actualEvent.Reward5);
                    Reward1Text.gameObject.SetActive(true);
                    Reward1Image.gameObject.SetActive(true);
                    StartCoroutine(ApplyRewards(actualEvent.Reward5, actualEvent.Reward5Amount));
                    if (actualEvent.Reward6Amount != 0)
                    {
                        Reward2Text.text = actualEvent.Reward6Amount.ToString();
                        RewardImages(Reward2Image, actualEvent.Reward6);
                        Reward2Text.gameObject.SetActive(true);
                        Reward2Image.gameObject.SetActive(true);
                        StartCoroutine(ApplyRewards(actualEvent.Reward6, actualEvent.Reward6Amount));
                    }
                    else
                    {
                        Reward2Text.gameObject.SetActive(false);
                        Reward2Image.gameObject.SetActive(false);
                        Reward3Text.gameObject.SetActive(false);
                        Reward3Image.gameObject.SetActive(false);
                        Reward4Text.gameObject.SetActive(false);
                        Reward4Image.gameObject.SetActive(false);
                    }

                    if (actualEvent.Reward7Amount != 0)
                    {
                        Reward3Text.text = actualEvent.Reward7Amount.ToString();
                        RewardImages(Reward3Image, actualEvent.Reward7);
                        Reward3Text.gameObject.SetActive(true);
                        Reward3Image.gameObject.SetActive(true);
                        StartCoroutine(ApplyRewards(actualEvent.Reward7, actualEvent.Reward7Amount));
                    }
                    else
                    {
                        Reward3Text.gameObject.SetActive(false);
                        Reward3Image.gameObject.SetActive(false);
                        Reward4Text.gameObject.SetActive(false);
                        Reward4Image.gameObject.SetActive(false);
                    }
                    if (actualEvent.Reward8Amount != 0)
                    {
                        Reward4Text.text = actualEvent.Reward8Amount.ToString();
                        RewardImages(Reward4Image, actualEvent.Reward8);
                        Reward4Text.gameObject.SetActive(true);
                        Reward4Image.gameObject.SetActive(true);
                        StartCoroutine(ApplyRewards(actualEvent.Reward8, actualEvent.Reward8Amount));
                    }
                    else
                    {
                        Reward4Text.gameObject.SetActive(false);
                        Reward4Image.gameObject.SetActive(false);
                    }
                }
                else
                {
                    Reward1Text.gameObject.SetActive(false);
                    Reward1Image.gameObject.SetActive(false);
                    Reward2Text.gameObject.SetActive(false);
                    Reward2Image.gameObject.SetActive(false);
                    Reward3Text.gameObject.SetActive(false);
                    Reward3Image.gameObject.SetActive(false);
                    Reward4Text.gameObject.SetActive(false);
                    Reward4Image.gameObject.SetActive(false);
                }
                break;
        }
        // Runs for every opt, even one that matches no case. The storage update happens 2 seconds
        // after this call, after each ApplyRewards has passed its 1-second wait. Mounts are added
        // 0.1 seconds apart, so a mount reward larger than about ten is still being added when
        // this update runs.
        StartCoroutine(ApplyRewardsDB());
        CloseEvent.SetActive(true);
    }

    private IEnumerator ApplyRewardsDB()
    {
        yield return new WaitForSeconds(2f);
        // The update comes after the delayed reward changes, as the waits above order them.
        GameController.Instance.kingdomControl.UpdateKingdomStorage();
    }

    /// <summary>
    /// Sets overrideSprite, so the Image keeps its own sprite underneath. A code outside 1 to 24
    /// leaves the previous override in place, which can be the icon of an earlier reward.
    /// </summary>
    private void RewardImages(Image ChangeSpriteImage, int i)
    {
        switch (i)
        {
            case 1:
                ChangeSpriteImage.overrideSprite = Food;
                break;
            case 2:
                ChangeSpriteImage.overrideSprite = Wood;
                break;
            case 3:
                ChangeSpriteImage.overrideSprite = Stone;
                break;
            case 4:
                ChangeSpriteImage.overrideSprite = Iron;
                break;
            case 5:
                ChangeSpriteImage.overrideSprite = Gold;
                break;
            case 6:
                ChangeSpriteImage.overrideSprite = Citizens;
                break;
            case 7:
                ChangeSpriteImage.overrideSprite = Soldiers;
                break;
            case 8:
                ChangeSpriteImage.overrideSprite = Potions;
                break;
            case 9:
                ChangeSpriteImage.overrideSprite = Beer;
                break;
            case 10:
                ChangeSpriteImage.overrideSprite = Mushrooms;
                break;
            case 11:
                ChangeSpriteImage.overrideSprite = CannonBall;
                break;
            case 12:
                ChangeSpriteImage.overrideSprite = Horse;
                break;
            case 13:
                ChangeSpriteImage.overrideSprite = BlackHorse;
                break;
            case 14:
                ChangeSpriteImage.overrideSprite = ArmoredHorse;
                break;
            case 15:
                ChangeSpriteImage.overrideSprite = Stag;
                break;
            case 16:
                ChangeSpriteImage.overrideSprite = Boar;
                break;
            case 17:
                ChangeSpriteImage.overrideSprite = Chobobo;
                break;
            case 18:
                ChangeSpriteImage.overrideSprite = Happiness;
                break;
            case 19:
                ChangeSpriteImage.overrideSprite = Captain;
                break;
            case 20:
                ChangeSpriteImage.overrideSprite = Miner;
                break;
            case 21:
                ChangeSpriteImage.overrideSprite = Wizard;
                break;
            case 22:
                ChangeSpriteImage.overrideSprite = Skeleton;
                break;
            case 23:
                ChangeSpriteImage.overrideSprite = OrcFarmer;
                break;
            case 24:
                ChangeSpriteImage.overrideSprite = Ranger;
                break;
        }
    }

    private IEnumerator ApplyRewards(int reward, int amount)
    {
        // The removal loop and the adding loops share mountCount. After removals it equals amount,
        // so the adding loop for the same code does not run. With amount -3, removals run at
        // mountCount 0, -1 and -2 and stop at -3, taking away three mounts.
        int mountCount = 0;
        // Every code waits this 1 second before any change is made.
        yield return new WaitForSeconds(1f);
        // A negative mount amount (codes 12 to 17) is a cost: that many mounts of the type go.
        while (reward >= 12 && reward <= 17 && mountCount > amount)
        {
            // reward - 12 maps the codes to indexes 0 for Horse through 5 for Chobobo, in the same
            // order as the cases below. All removals happen in one frame, with no wait between
            // them.
            GameController.Instance.mountControl.SetMountToDelete(reward - 12);
            GameController.Instance.mountControl.DeleteMount();
            mountCount -= 1;
        }
        switch (reward)
        {
            case 1:
                // Resource codes pass amount as it is, so a negative cost goes to
                // AddKingdomFieldResource unchanged.
                GameController.Instance.kingdomControl.AddKingdomFieldResource(KingdomField.Food, amount, false);
                break;
            case 2:
                GameController.Instance.kingdomControl.AddKingdomFieldResource(KingdomField.Wood, amount, false);
                break;
            case 3:
                GameController.Instance.kingdomControl.AddKingdomFieldResource(KingdomField.Stone, amount, false);
                break;
            case 4:
                GameController.Instance.kingdomControl.AddKingdomFieldResource(KingdomField.Iron, amount, false);
                break;
            case 5:
                GameController.Instance.kingdomControl.AddKingdomFieldResource(KingdomField.Gold, amount, false);
                break;
            case 6:
                // Code 6 adds or removes farmers only, although CheckRewards counts every citizen
                // for this code.
                CitizenRewards(CitizenKind.Farmer, amount);
                break;
            case 7:
                CitizenRewards(CitizenKind.Soldier, amount);
                break;
            case 8:
                GameController.Instance.kingdomControl.AddKingdomFieldResource(KingdomField.Potions, amount, false);
                break;
            case 9:
                GameController.Instance.kingdomControl.AddKingdomFieldResource(KingdomField.Beer, amount, false);
                break;
            case 10:
                GameController.Instance.kingdomControl.AddKingdomFieldResource(KingdomField.Mushrooms, amount, false);
                break;
            case 11:
                GameController.Instance.kingdomControl.AddKingdomFieldResource(KingdomField.CannonBall, amount, false);
                break;
            // Mounts are added one at a time, 0.1 seconds apart. For example, 5 horses finish
            // about 1.5 seconds after the answer. A zero or negative amount adds no mounts.
            case 12:
                while (mountCount < amount)
                {
                    GameController.Instance.mountControl.EventMounts(Mounts.Horse);
                    mountCount += 1;
                    yield return new WaitForSeconds(0.1f);
                }
                break;
            case 13:
                while(mountCount < amount)
                {
                    GameController.Instance.mountControl.EventMounts(Mounts.BlackHorse);
                    mountCount += 1;
                    yield return new WaitForSeconds(0.1f);
                }
                break;
            case 14:
                while (mountCount < amount)
                {
                    GameController.Instance.mountControl.EventMounts(Mounts.ArmoredHorse);
                    mountCount += 1;
                    yield return new WaitForSeconds(0.1f);
                }
                break;
            case 15:
                while (mountCount < amount)
                {
                    GameController.Instance.mountControl.EventMounts(Mounts.Stag);
                    mountCount += 1;
                    yield return new WaitForSeconds(0.1f);
                }
                break;
            case 16:
                while (mountCount < amount)
                {
                    GameController.Instance.mountControl.EventMounts(Mounts.Boar);
                    mountCount += 1;
                    yield return new WaitForSeconds(0.1f);
                }
                break;
            case 17:
                while (mountCount < amount)
                {
                    GameController.Instance.mountControl.EventMounts(Mounts.Chobobo);
                    mountCount += 1;
                    yield return new WaitForSeconds(0.1f);
                }
                break;
            case 18:
                
                 // Code 18 passes the amount straight to ManageHappiness, whether it is positive
                 // or negative.
                 GameController.Instance.citizControl.ManageHappiness(amount,false);
                break;
            case 19:
                CitizenRewards(CitizenKind.Captain, amount);
                break;
            case 20:
                CitizenRewards(CitizenKind.Miner, amount);
                break;
            case 21:
                CitizenRewards(CitizenKind.Wizard, amount);
                break;
            case 22:
                CitizenRewards(CitizenKind.Skeleton, amount);
                break;
            case 23:
                CitizenRewards(CitizenKind.OrcFarmer, amount);
                break;
            case 24:
                CitizenRewards(CitizenKind.Ranger, amount);
                break;
        }
    }

    /// <summary>
    /// A positive amount adds that many citizens of kind k. A zero or negative amount goes to the
    /// else branch, where the loop runs from amount up to 0: with -2 it runs for i = -2 and -1 and
    /// kills two, and with 0 it does not run at all.
    /// </summary>
    private void CitizenRewards(CitizenKind k, int amount)
    {
        if(amount > 0)
        {
            for (int i = 0; i < amount; i++)
            {
                GameController.Instance.citizControl.AddSpecificCitizen(k);
            }
        }
        else
        {
            for (int i = amount; i < 0; i++)
            {
                GameController.Instance.citizControl.KillSpecificKindCitizen(k);
            }
        }
    }

}
