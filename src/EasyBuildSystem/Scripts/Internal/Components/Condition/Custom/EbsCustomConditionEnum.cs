namespace EasyBuildSystem.Scripts.Internal.Components.Condition.Custom
{
    /// <summary>
    /// The different types of custom conditions.
    /// </summary>
    public enum EbsCustomConditionEnum
    {
        /// <summary>
        /// CantDestroy is 0, the value an unset condition field holds.
        /// </summary>
        CantDestroy,
        FreePlacement,
        PlaceableOnlyWithDetection,
        PlaceableOnlyOnAttachments,
        IgnoreAreas,
        IgnoreAttachments,
        IgnoreAttachmentRotation
    }
}
