/// <summary>
/// Lists the icons for resources, population counts and mount kinds.
/// </summary>
public enum IconImages
{
    Food,
    Wood,
    Stone,
    Iron,
    Gold,
    Citizens,
    Soldiers,
    Potions,
    Beer,
    Mushrooms,
    CannonBall,
    Horse,
    BlackHorse,
    ArmoredHorse,
    Stag,
    Boar,
    Chobobo
}
