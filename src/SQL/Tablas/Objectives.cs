/*
 * Maps the objectives table loaded into DataManager.objectives. Each row holds a name and text,
 * eight requirement values, three reward values and two flags. ResetDB sets Status and
 * ClaimedReward to false on every row, which reopens every objective.
 */
using SimpleSQL;

namespace SQL.Tablas
{
    public class Objectives
    {
        public Objectives()
        {
        }

        [PrimaryKey()]
        public int Id { get; set; }
        [DefaultAttribute("")]
        [NotNull]
        public string Name { get; set; }
        /// <summary>
        /// All requirement and reward columns are NotNull integers with a default of 0.
        /// </summary>
        [DefaultAttribute(0)]
        [NotNull]
        public int Requirement1 { get; set; }

        [NotNull]
        [DefaultAttribute(0)]
        public int Requirement2 { get; set; }

        [NotNull]
        [DefaultAttribute(0)]
        public int Requirement3 { get; set; }

        [NotNull]
        [DefaultAttribute(0)]
        public int Requirement4 { get; set; }
        [DefaultAttribute(0)]
        [NotNull]
        public int Requirement5 { get; set; }
        [DefaultAttribute(0)]
        [NotNull]
        public int Requirement6 { get; set; }

        [NotNull]
        [DefaultAttribute(0)]
        public int Requirement7 { get; set; }

        [NotNull]
        [DefaultAttribute(0)]
        public int Requirement8 { get; set; }

        [NotNull]
        [DefaultAttribute(0)]
        public int Reward1 { get; set; }
        [DefaultAttribute(0)]
        [NotNull]
        public int Reward2 { get; set; }
        [DefaultAttribute(0)]
        [NotNull]
        public int Reward3 { get; set; }
        [DefaultAttribute(false)]
        [NotNull]
        public bool ClaimedReward { get; set; }
        [DefaultAttribute("")]
        [NotNull]
        public string Text { get; set; }
        [DefaultAttribute(false)]
        [NotNull]
        public bool Status { get; set; }
    }
}
