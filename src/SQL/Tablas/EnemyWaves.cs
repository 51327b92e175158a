/*
 * Maps the single enemy-wave row that DataManager reads with [0]. ResetDB zeroes the wave and
 * troop counts, sets Faction to 1 and GoldReward to 10, and leaves EnemyNumber and WaveTime as
 * stored.
 */
using System;
using SimpleSQL;

namespace SQL.Tablas
{
    public class EnemyWaves
    {
        public EnemyWaves()
        {
        }
        [PrimaryKey()]
        public int Id { get; set; }
        [DefaultAttribute(0)]
        [NotNull]
        public int WaveNum { get; set; }
        [DefaultAttribute(1)]
        [NotNull]
        public int EnemyNumber { get; set; }
        /// <summary>
        /// The schema default is 1, but ResetDB writes 0.
        /// </summary>
        [DefaultAttribute(1)]
        [NotNull]
        public int ScumNumber { get; set; }
        [NotNull]
        [DefaultAttribute(0)]
        public int NormalNumber { get; set; }
        [NotNull]
        [DefaultAttribute(0)]
        public int EliteNumber { get; set; }
        [DefaultAttribute(0)]
        [NotNull]
        public int Faction { get; set; }
        [NotNull]
        [DefaultAttribute(0)]
        public int GoldReward { get; set; }
        [DefaultAttribute(0)]
        [NotNull]
        public int StartPositions { get; set; }

        public DateTime WaveTime { get; set; }
    }
}
