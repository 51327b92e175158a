/*
 * Unity component that carries one in-game event's data: an id, a description, two choice texts
 * with their resolutions, eight integer reward and amount pairs, and an ads flag. Every property
 * reads or writes its backing field directly.
 */
using UnityEngine;

/// <summary>
/// As a MonoBehaviour it is added to a GameObject rather than built with new.
/// </summary>
public class EventStats : MonoBehaviour
{
    #region >< Variables ><
    /// <summary>
    /// Unset fields keep their C# defaults: 0 for the ints, null for the strings and false for the
    /// flag.
    /// </summary>
    private int id;
    private string description;
    private string option1;
    private string option2;
    private string resolution1;
    private string resolution2;
    /// <summary>
    /// Each RewardN has a matching RewardNAmount. The two are stored separately, so an amount can
    /// be set without its reward.
    /// </summary>
    private int reward1;
    private int reward1Amount;
    private int reward2;
    private int reward2Amount;
    private int reward3;
    private int reward3Amount;
    private int reward4;
    private int reward4Amount;
    private int reward5;
    private int reward5Amount;
    private int reward6;
    private int reward6Amount;
    private int reward7;
    private int reward7Amount;
    private int reward8;
    private int reward8Amount;
    private bool eventAds;
    #endregion
    #region >< Getters / Setters ><
    /// <summary>
    /// The setters accept any value, including negatives and null, because no property checks its
    /// input.
    /// </summary>
    public int Id
    {
        get
        {
            return id;
        }

        set
        {
            id = value;
        }
    }

    public string Description
    {
        get
        {
            return description;
        }

        set
        {
            description = value;
        }
    }

    public string Option1
    {
        get
        {
            return option1;
        }

        set
        {
            option1 = value;
        }
    }

    public string Option2
    {
        get
        {
            return option2;
        }

        set
        {
            option2 = value;
        }
    }

    public string Resolution1
    {
        get
        {
            return resolution1;
        }

        set
        {
            resolution1 = value;
        }
    }

    public string Resolution2
    {
        get
        {
            return resolution2;
        }

        set
        {
            resolution2 = value;
        }
    }

    public int Reward1
    {
        get
        {
            return reward1;
        }

        set
        {
            reward1 = value;
        }
    }

    public int Reward1Amount
    {
        get
        {
            return reward1Amount;
        }

        set
        {
            reward1Amount = value;
        }
    }

    public int Reward2
    {
        get
        {
            return reward2;
        }

        set
        {
            reward2 = value;
        }
    }

    public int Reward2Amount
    {
        get
        {
            return reward2Amount;
        }

        set
        {
            reward2Amount = value;
        }
    }

    public int Reward3
    {
        get
        {
            return reward3;
        }

        set
        {
            reward3 = value;
        }
    }

    public int Reward3Amount
    {
        get
        {
            return reward3Amount;
        }

        set
        {
            reward3Amount = value;
        }
    }

    public int Reward4
    {
        get
        {
            return reward4;
        }

        set
        {
            reward4 = value;
        }
    }

    public int Reward4Amount
    {
        get
        {
            return reward4Amount;
        }

        set
        {
            reward4Amount = value;
        }
    }

    public int Reward5
    {
        get
        {
            return reward5;
        }

        set
        {
            reward5 = value;
        }
    }

    public int Reward5Amount
    {
        get
        {
            return reward5Amount;
        }

        set
        {
            reward5Amount = value;
        }
    }

    public int Reward6
    {
        get
        {
            return reward6;
        }

        set
        {
            reward6 = value;
        }
    }

    public int Reward6Amount
    {
        get
        {
            return reward6Amount;
        }

        set
        {
            reward6Amount = value;
        }
    }

    public int Reward7
    {
        get
        {
            return reward7;
        }

        set
        {
            reward7 = value;
        }
    }

    public int Reward7Amount
    {
        get
        {
            return reward7Amount;
        }

        set
        {
            reward7Amount = value;
        }
    }

    public int Reward8
    {
        get
        {
            return reward8;
        }

        set
        {
            reward8 = value;
        }
    }

    public int Reward8Amount
    {
        get
        {
            return reward8Amount;
        }

        set
        {
            reward8Amount = value;
        }
    }

    public bool EventAds
    {
        get
        {
            return eventAds;
        }

        set
        {
            eventAds = value;
        }
    }
    #endregion
}
