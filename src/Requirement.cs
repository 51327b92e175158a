    /// <summary>
    /// Lists the conditions something can be gated behind: population ranks, building counts,
    /// resource stocks, numbered objectives, science steps and some mixed conditions at the end.
    /// </summary>
    public enum Requirement
    {
        /// <summary>
        /// None is 0, the value a field of this type holds by default.
        /// </summary>
        None,
//Population
        PopulationFirstRank,
        PopulationSecondRank,
        PopulationThirdRank,
//Buildings
        Building_Amount,
        Building_House,
        Building_Farm,
        Building_Mill,
        Building_Sawmill,
        Building_Dock,
        Building_Mine,
        Building_Market,
        Building_Stable,
        Building_Forge,
        Building_Inn,
        Building_Prision,
        Building_Barracks,
        Building_TrainingField,
        Building_Graveyard,
        Building_WizardTower,
        Building_Tournament,
        Building_AirShipField,
        /// <summary>
        /// Resources_Food comes just before the Resources label but names a resource; it takes the
        /// value 22.
        /// </summary>
        Resources_Food,
//Resources
        Resources_Wood,
        Resources_Stone,
        Resources_Iron,
        Resources_Gold,
        Resources_Housing,
        Resources_Potions,
        Resources_Beer,
        Resources_Mushrooms,
        Resources_Mounts,
//Objectives
        Objectives_1,
        Objectives_2,
        Objectives_3,
        Objectives_4,
        Objectives_5,
        Objectives_6,
        Objectives_7,
        Objectives_8,
        Objectives_9,
        Objectives_10,
        Objectives_11,
        Objectives_12,
        Objectives_13,
        Objectives_14,
        Objectives_15,
        Objectives_16,
        Objectives_17,
        Objectives_18,
        Objectives_19,
        Objectives_20,
//Science
        Science_1,
        Science_2,
        Science_3,
        Science_4,
        Science_5,
        Science_6,
        Science_7,
        Science_8,
        Science_9,
        Science_10,
        Science_11,
        Science_12,
        Science_13,
        Science_14,
        Science_15,
        Science_16,
        Science_17,
        Science_18,
        Science_19,
        Science_20,
        /// <summary>
        /// These five entries follow Science_20 and run from 72 to 76, so adding a requirement
        /// anywhere above them shifts their values and any number stored for them.
        /// </summary>
        Population_Soldiers,
        Population_Soldiers_SecondRank,
        Population_Multirace,
        Resources_CanonBall,
        Citizen_Building_Assigned,
        };
