/*
 * SimpleSQL row type keyed by Id that pairs an Element name with an Amount defaulting to 0; both
 * columns are NotNull.
 */
using SimpleSQL;

namespace SQL.Tablas
{
    public class Rewards
    {
        public Rewards() { }

        [PrimaryKey]
        public int Id { get; set; }

        [NotNull]
        [Default("")]
        public string Element { get; set; }

        [Default(0)]
        [NotNull]
        public int Amount { get; set; }


    }
}
