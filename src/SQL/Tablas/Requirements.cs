/*
 * SimpleSQL row type with an integer Id key and a non-null Text column that has a default.
 */
using SimpleSQL;

namespace SQL.Tablas
{
    public class Requirements
    {
        public Requirements() { }

        [PrimaryKey]
        public int Id { get; set; }
        
        [Default("")]
        [NotNull]
        public string Text { get; set; }
        
    }
}
