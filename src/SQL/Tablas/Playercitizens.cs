/*
 * SimpleSQL row type for citizens, keyed by Id: name, level, race and kind, vitals, two building
 * columns, eight ratings, combat setup and four skill slots. Every column except the key is
 * NotNull, and every one except Name has a default.
 */
using SimpleSQL;

namespace SQL.Tablas
{
    public class Playercitizens
    {
        public Playercitizens() { }
      
        [PrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Name is NotNull without a default, so it must be set before a row is inserted.
        /// </summary>
        [NotNull]
        public string Name { get; set; }

        [NotNull]
        [Default(1)]
        public int Level { get; set; }

        [NotNull]
        [Default("Human")]
        public string Race { get; set; }

        [NotNull]
        [Default("Farmer")]
        public string Kind { get; set; }

        /// <summary>
        /// HP and MaxHP both default to 10, so a newly inserted row starts with HP equal to MaxHP.
        /// </summary>
        [NotNull]
        [Default(10)]
        public int HP { get; set; }
	
        /// <summary>
        /// Hunger and Happiness both start at 100.
        /// </summary>
        [NotNull]
        [Default(100)]
        public int Hunger { get; set; }

        [NotNull]
        [Default(100)]
        public int Happiness { get; set; }

        [NotNull]
        [Default(0)]
        public int Housebuilding { get; set; }

        [NotNull]
        [Default(0)]
        public int Workbuilding { get; set; }

        /// <summary>
        /// Leadership through Craft are eight integer ratings, and each starts at 0.
        /// </summary>
        [NotNull]
        [Default(0)]
        public int Leadership { get; set; }

        [NotNull]
        [Default(0)]
        public int Combat { get; set; }

        [NotNull]
        [Default(0)]
        public int Farming { get; set; }

        [NotNull]
        [Default(0)]
        public int Gathering { get; set; }

        [NotNull]
        [Default(0)]
        public int Mining { get; set; }

        [NotNull]
        [Default(0)]
        public int Fishing { get; set; }

        [NotNull]
        [Default(0)]
        public int Trade { get; set; }

        [NotNull]
        [Default(0)]
        public int Craft { get; set; }

        [NotNull]
        [Default(10)]
        public int MaxHP { get; set; }

        [NotNull]
        [Default(false)]
        public bool CombatAttitude { get; set; }

        [NotNull]
        [Default(0)]
        public int WeaponType { get; set; }

        /// <summary>
        /// Skill1 to Skill4 are four fixed slots that default to 0.
        /// </summary>
        [NotNull]
        [Default(0)]
        public int Skill1 { get; set; }

        [NotNull]
        [Default(0)]
        public int Skill2 { get; set; }

        [NotNull]
        [Default(0)]
        public int Skill3 { get; set; }

        [NotNull]
        [Default(0)]
        public int Skill4 { get; set; }


    }
}
