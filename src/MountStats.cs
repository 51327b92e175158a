using UnityEngine;

/// <summary>
/// Per-object mount data. LoadMounts fills Name, MountType and Speed from the saved row and clears
/// Used.
/// </summary>
public class MountStats : MonoBehaviour
{
    /// <summary>
    /// Name of the Mount
    /// </summary>
    public string Name;

    /// <summary>
    /// Type of the Mount
    /// </summary>
    public Mounts MountType;
    float speed;
    /// <summary>
    /// Is the mount being used right now
    /// </summary>
    public bool Used;

    #region Get / Set

    public float Speed
    {
        get
        {
            return speed;
        }

        set
        {
            speed = value;
        }
    }

    #endregion Get / Set


}
