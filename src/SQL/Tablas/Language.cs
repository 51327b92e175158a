/*
 * Maps translated text rows: a string Id key with English and Spanish text, read by
 * DataManager.GetText.
 */
using SimpleSQL;

namespace SQL.Tablas
{
    public class Language
    {
        public Language()
        {
        }
        [PrimaryKey]
        public string Id { get; set; }
        [NotNull]
        public string English { get; set; }
        [NotNull]
        public string Spanish { get; set; }
    }
}
