/// <summary>
/// Names the columns of a building record by index, 0 to 34, and lists the kinds of building a
/// kingdom can hold.
/// </summary>
public enum BuildingField{
    Name = 0,
    Rotation = 1,
    XPosition = 2,
    ZPosition = 3,
    /// <summary>
    /// Worker1 to Worker10 fill indices 4 to 13, and User1 to User10 fill 14 to 23, one index per
    /// slot.
    /// </summary>
    Worker1 = 4,
    Worker2 = 5,
    Worker3 = 6,
    Worker4 = 7,
    Worker5 = 8,
    Worker6 = 9,
    Worker7 = 10,
    Worker8 = 11,
    Worker9 = 12,
    Worker10 = 13,
    User1 = 14,
    User2 = 15,
    User3 = 16,
    User4 = 17,
    User5 = 18,
    User6 = 19,
    User7 = 20,
    User8 = 21,
    User9 = 22,
    User10 = 23,
    BuildingKind = 24,
    Wood = 25,
    Stone = 26,
    Iron = 27,
    Gold = 28,
    Housing = 29,
    ConstructionTime = 30,
    WoodRequired = 31,
    StoneRequired = 32,
    IronRequired = 33,
    Users = 34
}


/// <summary>
/// Members take implicit values from 0 in order, so inserting or reordering one shifts every later
/// value and any number stored for it.
/// </summary>
public enum BuildingType{
	Castle,
    Wall,
	House,
	Farm,
    Mill,
	Sawmill,
	Mine,
	Dock,
	Barracks,
    TrainingField,
	Tower,
    Fence,
    StoneFence,
	Crop,
    Market,
	Graveyard,
    Forge,
    WizardTower,
    Road,
    Inn,
    Prision,
    Stable,
    Tournament,
    AirShipField
}
