namespace EasyBuildSystem.Scripts.Components.Detection
{
    /// <summary>
    /// Defines the shape of an <see cref="EbsDetection"/>.
    /// </summary>
    public enum EbsDetectionShapeEnum
    {
        /// <summary>
        /// An unset field holds None, value 0. Custom is 4.
        /// </summary>
        None,
        MiddleLine,
        CrossLine,
        RectangleLine,
        Custom
    }
}
