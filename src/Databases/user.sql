-- The save (the SimpleSQL user database) as a fresh kingdom: what DataManager.ResetDB restores
-- and CheckContinueGame recognises (newest citizen Id 2, newest building Id 1).

CREATE TABLE EnemyWaves (
    Id INTEGER PRIMARY KEY,
    WaveNum INTEGER NOT NULL DEFAULT 0,
    EnemyNumber INTEGER NOT NULL DEFAULT 1,
    ScumNumber INTEGER NOT NULL DEFAULT 1,
    NormalNumber INTEGER NOT NULL DEFAULT 0,
    EliteNumber INTEGER NOT NULL DEFAULT 0,
    Faction INTEGER NOT NULL DEFAULT 0,
    GoldReward INTEGER NOT NULL DEFAULT 0,
    StartPositions INTEGER NOT NULL DEFAULT 0,
    WaveTime INTEGER
);

CREATE TABLE Kingdom (
    Id INTEGER PRIMARY KEY,
    Name TEXT NOT NULL,
    NCitizens INTEGER NOT NULL DEFAULT 1,
    Housing INTEGER NOT NULL DEFAULT 0,
    Food INTEGER NOT NULL DEFAULT 0,
    Beer INTEGER NOT NULL DEFAULT 0,
    Potions INTEGER NOT NULL DEFAULT 0,
    Mushrooms INTEGER NOT NULL DEFAULT 0,
    Wood INTEGER NOT NULL DEFAULT 0,
    Stone INTEGER NOT NULL DEFAULT 0,
    Iron INTEGER NOT NULL DEFAULT 0,
    Gold INTEGER NOT NULL DEFAULT 0,
    Deaths INTEGER NOT NULL DEFAULT 0,
    Mounts INTEGER NOT NULL DEFAULT 0,
    CanonBalls INTEGER NOT NULL DEFAULT 0,
    KingdomDate INTEGER,
    AcumulationInterval INTEGER NOT NULL,
    DefeatedEnemies INTEGER DEFAULT 0,
    CitizensKilled INTEGER DEFAULT 0
);

CREATE TABLE Objectives (
    Id INTEGER PRIMARY KEY,
    Name TEXT NOT NULL DEFAULT '',
    Requirement1 INTEGER NOT NULL DEFAULT 0,
    Requirement2 INTEGER NOT NULL DEFAULT 0,
    Requirement3 INTEGER NOT NULL DEFAULT 0,
    Requirement4 INTEGER NOT NULL DEFAULT 0,
    Requirement5 INTEGER NOT NULL DEFAULT 0,
    Requirement6 INTEGER NOT NULL DEFAULT 0,
    Requirement7 INTEGER NOT NULL DEFAULT 0,
    Requirement8 INTEGER NOT NULL DEFAULT 0,
    Reward1 INTEGER NOT NULL DEFAULT 0,
    Reward2 INTEGER NOT NULL DEFAULT 0,
    Reward3 INTEGER NOT NULL DEFAULT 0,
    ClaimedReward INTEGER NOT NULL DEFAULT 0,
    Text TEXT NOT NULL DEFAULT '',
    Status INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE Playerbuildings (
    Id INTEGER PRIMARY KEY,
    Rotation INTEGER NOT NULL DEFAULT 0,
    Xposition INTEGER NOT NULL DEFAULT 0,
    Zposition INTEGER NOT NULL DEFAULT 0,
    Worker1 INTEGER NOT NULL DEFAULT 0,
    Worker2 INTEGER NOT NULL DEFAULT 0,
    Worker3 INTEGER NOT NULL DEFAULT 0,
    Worker4 INTEGER NOT NULL DEFAULT 0,
    Worker5 INTEGER NOT NULL DEFAULT 0,
    Worker6 INTEGER NOT NULL DEFAULT 0,
    Worker7 INTEGER NOT NULL DEFAULT 0,
    Worker8 INTEGER NOT NULL DEFAULT 0,
    Worker9 INTEGER NOT NULL DEFAULT 0,
    Worker10 INTEGER NOT NULL DEFAULT 0,
    User1 INTEGER NOT NULL DEFAULT 0,
    User2 INTEGER NOT NULL DEFAULT 0,
    User3 INTEGER NOT NULL DEFAULT 0,
    User4 INTEGER NOT NULL DEFAULT 0,
    User5 INTEGER NOT NULL DEFAULT 0,
    User6 INTEGER NOT NULL DEFAULT 0,
    User7 INTEGER NOT NULL DEFAULT 0,
    User8 INTEGER NOT NULL DEFAULT 0,
    User9 INTEGER NOT NULL DEFAULT 0,
    User10 INTEGER NOT NULL DEFAULT 0,
    Buildingkind INTEGER NOT NULL DEFAULT 1,
    UnderConstruction INTEGER NOT NULL DEFAULT 0,
    BuildTimeLeft INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE Playercitizens (
    Id INTEGER PRIMARY KEY,
    Name TEXT NOT NULL,
    Level INTEGER NOT NULL DEFAULT 1,
    Race TEXT NOT NULL DEFAULT 'Human',
    Kind TEXT NOT NULL DEFAULT 'Farmer',
    HP INTEGER NOT NULL DEFAULT 10,
    Hunger INTEGER NOT NULL DEFAULT 100,
    Happiness INTEGER NOT NULL DEFAULT 100,
    Housebuilding INTEGER NOT NULL DEFAULT 0,
    Workbuilding INTEGER NOT NULL DEFAULT 0,
    Leadership INTEGER NOT NULL DEFAULT 0,
    Combat INTEGER NOT NULL DEFAULT 0,
    Farming INTEGER NOT NULL DEFAULT 0,
    Gathering INTEGER NOT NULL DEFAULT 0,
    Mining INTEGER NOT NULL DEFAULT 0,
    Fishing INTEGER NOT NULL DEFAULT 0,
    Trade INTEGER NOT NULL DEFAULT 0,
    Craft INTEGER NOT NULL DEFAULT 0,
    MaxHP INTEGER NOT NULL DEFAULT 10,
    CombatAttitude INTEGER NOT NULL DEFAULT 0,
    WeaponType INTEGER NOT NULL DEFAULT 0,
    Skill1 INTEGER NOT NULL DEFAULT 0,
    Skill2 INTEGER NOT NULL DEFAULT 0,
    Skill3 INTEGER NOT NULL DEFAULT 0,
    Skill4 INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE PlayerMounts (
    Name TEXT PRIMARY KEY,
    Amount INTEGER NOT NULL DEFAULT 0,
    Speed REAL NOT NULL,
    Cost INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE PlayerOptions (
    Id INTEGER PRIMARY KEY,
    DayNight INTEGER DEFAULT 1,
    MuteSound INTEGER DEFAULT 0,
    CameraRotationInversion INTEGER DEFAULT 1,
    CameraRotationSpeed REAL DEFAULT 1,
    CameraSpeed REAL DEFAULT 1,
    CameraZoom REAL DEFAULT 1,
    Language TEXT,
    Difficulty TEXT DEFAULT 'NORMAL'
);

-- WaveTime and KingdomDate stay NULL (never saved) until the game first writes them.
INSERT INTO EnemyWaves (Id, WaveNum, EnemyNumber, ScumNumber, NormalNumber, EliteNumber, Faction, GoldReward, StartPositions, WaveTime) VALUES
    (1, 0, 1, 0, 0, 0, 1, 10, 0, NULL);

INSERT INTO Kingdom (Id, Name, NCitizens, Housing, Food, Beer, Potions, Mushrooms, Wood, Stone, Iron, Gold, Deaths, Mounts, CanonBalls, KingdomDate, AcumulationInterval, DefeatedEnemies, CitizensKilled) VALUES
    (1, 'DEFAULT', 2, 10, 50, 0, 0, 0, 100, 100, 10, 60, 0, 0, 0, NULL, 60, 0, 0);

-- GameRequirementController.GetRequirementById gives each Id its requirement; Reward1..3 are
-- Rewards ids of the static database.
INSERT INTO Objectives (Id, Name, Reward1, Reward2, Reward3, ClaimedReward, Text, Status) VALUES
    (1, 'House', 1, 2, 5, 0, 'OBJ_DES_1', 0),
    (2, 'Farm', 1, 2, 5, 0, 'OBJ_DES_2', 0),
    (3, 'Mill', 1, 3, 5, 0, 'OBJ_DES_3', 0),
    (4, 'Sawmill', 2, 3, 5, 0, 'OBJ_DES_4', 0),
    (5, 'Mine', 3, 4, 5, 0, 'OBJ_DES_5', 0),
    (6, 'Dock', 1, 2, 5, 0, 'OBJ_DES_6', 0),
    (7, 'Market', 5, 6, 7, 0, 'OBJ_DES_7', 0),
    (8, 'Forge', 4, 8, 10, 0, 'OBJ_DES_8', 0),
    (9, 'Inn', 6, 7, 10, 0, 'OBJ_DES_9', 0),
    (10, 'Prison', 8, 9, 10, 0, 'OBJ_DES_10', 0),
    (11, 'Stable', 6, 9, 10, 0, 'OBJ_DES_11', 0),
    (12, 'Tournament', 7, 8, 10, 0, 'OBJ_DES_12', 0),
    (13, 'Airship field', 9, 10, 12, 0, 'OBJ_DES_13', 0),
    (14, 'Wizard tower', 9, 10, 12, 0, 'OBJ_DES_14', 0),
    (15, 'Population 26', 6, 7, 11, 0, 'OBJ_DES_15', 0),
    (16, 'Population 51', 8, 9, 12, 0, 'OBJ_DES_16', 0),
    (17, 'Population 101', 10, 11, 12, 0, 'OBJ_DES_17', 0),
    (18, 'Soldiers 15', 6, 10, 11, 0, 'OBJ_DES_18', 0),
    (19, 'Soldiers 50', 9, 10, 12, 0, 'OBJ_DES_19', 0),
    (20, 'Many races', 5, 6, 11, 0, 'OBJ_DES_20', 0);

-- Row 0 is a placeholder and row 1 the castle; neither is instantiated by LoadBuildings.
INSERT INTO Playerbuildings (Id, Buildingkind) VALUES
    (0, 1),
    (1, 1);

-- Row 0 is a placeholder (LoadCitizens skips Id 0), 1 the King, 2 the first farmer.
INSERT INTO Playercitizens (Id, Name, Level, Race, Kind, HP, Hunger, Happiness, Housebuilding, Workbuilding, Leadership, Combat, Farming, Gathering, Mining, Fishing, Trade, Craft, MaxHP, CombatAttitude, WeaponType, Skill1, Skill2, Skill3, Skill4) VALUES
    (0, 'NONE', 1, 'Human', 'none', 10, 100, 100, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 10, 0, 0, 0, 0, 0, 0),
    (1, 'King', 26, 'Human', 'King', 100, 100, 100, 0, 0, 50, 50, 0, 0, 0, 0, 10, 0, 100, 0, 1, 0, 3, 2, 1),
    (2, 'Sancho', 1, 'Human', 'Farmer', 10, 100, 100, 0, 0, 0, 0, 30, 0, 0, 0, 0, 0, 10, 0, 0, 5, 7, 6, 8);

-- One row per mount type, in Mounts order.
INSERT INTO PlayerMounts (Name, Amount, Speed, Cost) VALUES
    ('Horse', 0, 8, 50),
    ('BlackHorse', 0, 9, 80),
    ('ArmoredHorse', 0, 7, 120),
    ('Stag', 0, 10, 100),
    ('Boar', 0, 8, 90),
    ('Chobobo', 0, 12, 200);

INSERT INTO PlayerOptions (Id, DayNight, MuteSound, CameraRotationInversion, CameraRotationSpeed, CameraSpeed, CameraZoom, Language, Difficulty) VALUES
    (1, 0, 0, 1, 1, 1, 30, 'English', 'NORMAL');
