/// <summary>
/// Indexes the fields of a citizen record, from name through the skill columns, and lists the kinds
/// of citizen.
/// </summary>
public enum CitizenField{
    Name = 0,
    Level = 1,
    Kind = 2,
    Race = 3,
    Housebuilding = 4,
    Workbuilding = 5,
    Leadership = 6,
    Combat = 7,
    Farming = 8,
    Gathering = 9,
    Mining = 10,
    Fishing = 11,
    Trade = 12,
    Craft = 13
}

public enum CitizenKind
{
	King,
    Knight,
    Captain,
    Paladin,
	Soldier,
    Soldier2,
    Soldier3,
    Ranger,
    Farmer,
	FemaleFarmer,          
    Woodcutter,
    Miner,
    Fisherman,
    Merchant,
    FemaleMerchant,
    Blacksmith,
	Wizard,
    PrisionGuard,
    Jester,
    Bartender,

    OrcFarmer,
    FemaleOrc,
    Skeleton,
    SkeletonWarrior,
    Lich,

    OrcWarlord,
    OrcSoldier,

    Gladiator,
    Thief,
    Doctor,

    /// <summary>
    /// none comes last and takes the value 30, right after the 30 real kinds.
    /// </summary>
    none
}
