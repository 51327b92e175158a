/*
 * SimpleSQL row type for placed buildings, holding grid position and rotation, ten worker and ten
 * user slots, a kind, and construction state. Every column except the key is NotNull and has a
 * default.
 */
using SimpleSQL;

namespace SQL.Tablas
{
    public class Playerbuildings
    {
        public Playerbuildings() { }

        [PrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Rotation is stored as a whole number, like the position columns, so fractional values
        /// cannot be kept.
        /// </summary>
        [NotNull]
        [Default(0)]
        public int Rotation { get; set; }

        /// <summary>
        /// Only X and Z are stored; there is no height column.
        /// </summary>
        [NotNull]
        [Default(0)]
        public int Xposition { get; set; }

        [NotNull]
        [Default(0)]
        public int Zposition { get; set; }

        /// <summary>
        /// Worker1 to Worker10 are ten separate columns rather than a list, so changing the slot
        /// count means adding or removing properties here.
        /// </summary>
        [NotNull]
        [Default(0)]
        public int Worker1 { get; set; }

        [NotNull]
        [Default(0)]
        public int Worker2 { get; set; }

        [NotNull]
        [Default(0)]
        public int Worker3 { get; set; }

        [NotNull]
        [Default(0)]
        public int Worker4 { get; set; }

        [NotNull]
        [Default(0)]
        public int Worker5 { get; set; }

        [NotNull]
        [Default(0)]
        public int Worker6 { get; set; }

        [NotNull]
        [Default(0)]
        public int Worker7 { get; set; }

        [NotNull]
        [Default(0)]
        public int Worker8 { get; set; }

        [NotNull]
        [Default(0)]
        public int Worker9 { get; set; }

        [NotNull]
        [Default(0)]
        public int Worker10 { get; set; }

        /// <summary>
        /// User1 to User10 follow the same fixed ten-slot layout, and each defaults to 0.
        /// </summary>
        [NotNull]
        [Default(0)]
        public int User1 { get; set; }

        [NotNull]
        [Default(0)]
        public int User2 { get; set; }

        [NotNull]
        [Default(0)]
        public int User3 { get; set; }

        [NotNull]
        [Default(0)]
        public int User4 { get; set; }

        [NotNull]
        [Default(0)]
        public int User5 { get; set; }

        [NotNull]
        [Default(0)]
        public int User6 { get; set; }

        [NotNull]
        [Default(0)]
        public int User7 { get; set; }

        [NotNull]
        [Default(0)]
        public int User8 { get; set; }

        [NotNull]
        [Default(0)]
        public int User9 { get; set; }

        [NotNull]
        [Default(0)]
        public int User10 { get; set; }

        /// <summary>
        /// Buildingkind is the only integer column in this type whose default is 1 rather than 0.
        /// </summary>
        [NotNull]
        [Default(1)]
        public int Buildingkind { get; set; }

        /// <summary>
        /// UnderConstruction and BuildTimeLeft together hold build progress; they default to false
        /// and 0.
        /// </summary>
        [NotNull]
        [Default(false)]
        public bool UnderConstruction { get; set; }

        [NotNull]
        [Default(0)]
        public int BuildTimeLeft { get; set; }
    }
    
    
}
