/*
 * Maps the static table of building kinds. Each row holds a kind's name, two timing columns, the
 * wood, stone and iron it requires, and counts for users, housing, workers, resources and
 * MaxBuildingKind. DataManager loads every row and passes the list to
 * buildingControl.StartMaxBuildingList.
 */
using SimpleSQL;

namespace SQL.Tablas
{
    public class Buildings
    {
        public Buildings()
        {
        }

        [PrimaryKey()]
        [NotNull]
        public int Id { get; set; }      
        [NotNull]
        [DefaultAttribute("House")]
        public string Name { get; set; }

        /// <summary>
        /// ConstructionTime and BuildTime are separate columns with different defaults: 60 and 0.
        /// </summary>
        [DefaultAttribute(60)]
        [NotNull]
        public int ConstructionTime { get; set; }
        [NotNull]
        [DefaultAttribute(0)]
        public int WoodRequired { get; set; }
        [DefaultAttribute(0)]
        [NotNull]
        public int StoneRequired { get; set; }
        [NotNull]
        [DefaultAttribute(0)]
        public int IronRequired { get; set; }
        [DefaultAttribute(0)]
        [NotNull]
        public int Users { get; set; }
        [NotNull]
        [DefaultAttribute(0)]
        public int Housing { get; set; }

        [NotNull]
        [DefaultAttribute(0)]
        public int Food { get; set; }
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
        [DefaultAttribute(0)]
        [NotNull]
        public int Workers { get; set; }
        [DefaultAttribute(0)]
        [NotNull]
        public int MaxBuildingKind { get; set; }
        [DefaultAttribute(0)]
        [NotNull]
        public int BuildTime { get; set; }
    }
}
