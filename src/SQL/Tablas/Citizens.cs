/*
 * Maps the static table of citizen base stats that DataManager loads into citizensBaseStats: name,
 * level, race, kind, HP, needs, building and work skills, weapon type and four skill slots. The
 * saved Playercitizens rows that ResetDB rewrites use the same field names, plus MaxHP and
 * CombatAttitude.
 */
using SimpleSQL;

namespace SQL.Tablas
{
    public class Citizens
    {
        public Citizens()
        {
        }
        

        /// <summary>
        /// Unlike Buildings.Id, this key has no NotNull attribute.
        /// </summary>
        [PrimaryKey()]
        public int Id { get; set; }
        [DefaultAttribute("Citizen")]
        [NotNull]
        public string Name { get; set; }
        [NotNull]
        [DefaultAttribute(1)]
        public int Level { get; set; }

        [DefaultAttribute("Human")]
        [NotNull]
        public string Race { get; set; }
        [NotNull]
        [DefaultAttribute("Farmer")]
        public string Kind { get; set; }

        [DefaultAttribute(10)]
        [NotNull]
        public int HP { get; set; }

        [NotNull]
        [DefaultAttribute(100)]
        public int Hunger { get; set; }
        [NotNull]
        [DefaultAttribute(100)]
        public int Happiness { get; set; }


        [NotNull]
        [DefaultAttribute(0)]
        public int Housebuilding { get; set; }
        [NotNull]
        [DefaultAttribute(0)]
        public int Workbuilding { get; set; }

        [NotNull]
        [DefaultAttribute(0)]
        public int Leadership { get; set; }
        [NotNull]
        [DefaultAttribute(0)]
        public int Combat { get; set; }
        [NotNull]
        [DefaultAttribute(0)]
        public int Farming { get; set; }
        [NotNull]
        [DefaultAttribute(0)]
        public int Gathering { get; set; }
        [DefaultAttribute(0)]
        [NotNull]
        public int Mining { get; set; }
        [NotNull]
        [DefaultAttribute(0)]
        public int Fishing { get; set; }
        [DefaultAttribute(0)]
        [NotNull]
        public int Trade { get; set; }
        [DefaultAttribute(0)]
        [NotNull]
        public int Craft { get; set; }
        /// <summary>
        /// WeaponType is the only stat column without NotNull, so the schema does not forbid null
        /// for it.
        /// </summary>
        [DefaultAttribute(0)]
        public int WeaponType { get; set; }
        /// <summary>
        /// ResetDB writes 5, 6, 7 and 8 into the four matching slots of its starting farmer
        /// citizen.
        /// </summary>
        [NotNull]
        [DefaultAttribute(0)]
        public int Skill1 { get; set; }
        [DefaultAttribute(0)]
        [NotNull]
        public int Skill2 { get; set; }
        [NotNull]
        [DefaultAttribute(0)]
        public int Skill3 { get; set; }
        [DefaultAttribute(0)]
        [NotNull]
        public int Skill4 { get; set; }
    }
}
