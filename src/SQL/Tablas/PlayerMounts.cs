/*
 * SimpleSQL row type for mounts, keyed by Name; Amount and Cost default to 0, and Speed has no
 * default.
 */
using SimpleSQL;

namespace SQL.Tablas
{
    public class PlayerMounts
    {
        public PlayerMounts() { }

        [PrimaryKey]
        public string Name { get; set; }

        [NotNull]
        [Default(0)]
        public int Amount { get; set; }

        [NotNull]
        public float Speed { get; set; }

        [NotNull]
        [Default(0)]
        public int Cost { get; set; }
    }
}
