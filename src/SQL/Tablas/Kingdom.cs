/*
 * Maps the single kingdom row that holds resources, population, housing and running counters.
 * DataManager reads it with [0] and gives it to kingdomControl. ResetDB writes starting values
 * into its resource and counter columns.
 */
using System;
using SimpleSQL;

namespace SQL.Tablas
{
    public class Kingdom
    {
        public Kingdom()
        {
        }

        [PrimaryKey()]
        public int Id { get; set; }
        /// <summary>
        /// Name has no default value; ResetDB sets it to DEFAULT.
        /// </summary>
        [NotNull]
        public string Name { get; set; }

        /// <summary>
        /// The column defaults to 1, but ResetDB writes 2.
        /// </summary>
        [NotNull]
        [DefaultAttribute(1)]
        public int NCitizens { get; set; }

        [NotNull]
        [DefaultAttribute(0)]
        public int Housing { get; set; }

        [NotNull]
        [DefaultAttribute(0)]
        public int Food { get; set; }       
        [NotNull]
        [DefaultAttribute(0)]
        public int Beer { get; set; }
        [NotNull]
        [DefaultAttribute(0)]
        public int Potions { get; set; }
        [DefaultAttribute(0)]
        [NotNull]
        public int Mushrooms { get; set; }
        [DefaultAttribute(0)]
        [NotNull]
        public int Wood { get; set; }
        [DefaultAttribute(0)]
        [NotNull]
        public int Stone { get; set; }
        [DefaultAttribute(0)]
        [NotNull]
        public int Iron { get; set; }
        [DefaultAttribute(0)]
        [NotNull]
        public int Gold { get; set; }
        [NotNull]
        [DefaultAttribute(0)]
        public int Deaths { get; set; }
        [NotNull]
        [DefaultAttribute(0)]
        public int Mounts { get; set; }
        [DefaultAttribute(0)]
        [NotNull]
        public int CanonBalls { get; set; }
        /// <summary>
        /// ResetDB clears KingdomDate, as a fresh save has none, and keeps AcumulationInterval.
        /// </summary>
        public DateTime KingdomDate { get; set; }
        [NotNull]
        public int AcumulationInterval { get; set; }
        /// <summary>
        /// DefeatedEnemies and CitizensKilled have defaults but no NotNull. The tutorial check in
        /// WaitforDBSet reads a DefeatedEnemies value through kingdomControl and needs it to be 0.
        /// </summary>
        [DefaultAttribute(0)]
        public int DefeatedEnemies { get; set; }
        [DefaultAttribute(0)]
        public int CitizensKilled { get; set; }
    }
}
