/// <summary>
/// Mount kinds, in the same order as the mount entries of IconImages.
/// </summary>
public enum Mounts
{
    Horse,
    BlackHorse,
    ArmoredHorse,
    Stag,
    Boar,
    Chobobo
}
