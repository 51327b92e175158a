/*
 * SimpleSQL row type for skills keyed by Id; Cooldown is the only column without NotNull, so it
 * can be stored as null.
 */
using SimpleSQL;


namespace SQL.Tablas
{

    public class Skills
    {
        public Skills() {}

        [PrimaryKey]
        public int Id { get; set; }

        [NotNull]
        public string Name { get; set; }

        [NotNull]
        public bool Pasive { get; set; }
    
        public float Cooldown { get; set; }

        [NotNull]
        public int LevelUnlock { get; set; }

        
    }
}
