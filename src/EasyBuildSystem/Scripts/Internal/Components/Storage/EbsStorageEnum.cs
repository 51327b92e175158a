namespace EasyBuildSystem.Scripts.Internal.Components.Storage
{
    /// <summary>
    /// The storage type for saving/loading an save file.
    /// </summary>
    public enum EbsStorageEnum
    {
        /// <summary>
        /// Binary, value 0, is the only member and what an unset field holds.
        /// </summary>
        Binary
    }
}
