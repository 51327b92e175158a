/// <summary>
/// The current mode of the builder.
/// </summary>
public enum EbsModeEnum
{
    /// <summary>
    /// None is 0, so a builder field starts in no mode until it is assigned.
    /// </summary>
    None,
    Placement,
    Destruction
}

/// <summary>
/// How the preview moves while placing.
/// </summary>
public enum EbsMovementEnum
{
    None,
    Smooth,
    Grid
}

/// <summary>
/// Where the placement raycast starts from.
/// </summary>
public enum EbsRaycastOriginEnum
{
    Center,
    Cursor,
    Transform
}
