/// <summary>
/// Indexes the fields of a kingdom record, from Name at 0 to CitizensKilled at 14.
/// </summary>
public enum KingdomField
{
    Name = 0,
    NCitizens = 1,
    Housing = 2,
    Food = 3,
    Beer = 4,
    Potions = 5,
    Mushrooms = 6,
    Wood = 7,
    Stone = 8,
    Iron = 9,
    Gold = 10,
    Deaths = 11,
    Mounts = 12,
    CannonBall = 13,
    CitizensKilled = 14
}
