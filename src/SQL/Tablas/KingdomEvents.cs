/*
 * Maps the kingdom event table, which DataManager loads whole into k_events and passes to
 * EventManager. Each row holds a description, two options with their resolution texts, eight
 * reward slots with amounts, and an EventAds flag.
 */
using SimpleSQL;

namespace SQL.Tablas
{
    public class KingdomEvents
    {
        public KingdomEvents()
        {
        }

        [PrimaryKey()]
        public int Id { get; set; }
        [NotNull]
        public string Description { get; set; }

        [NotNull]
        public string Option1 { get; set; }
        [NotNull]
        public string Option2 { get; set; }
        [NotNull]
        public string Resolution1 { get; set; }
        [NotNull]
        public string Resolution2 { get; set; }

        /// <summary>
        /// Each RewardN column has no attributes, while its RewardNAmount partner is NotNull with a
        /// default of 0.
        /// </summary>
        public int Reward1 { get; set; }
        [NotNull]
        [DefaultAttribute(0)]
        public int Reward1Amount { get; set; }

        public int Reward2 { get; set; }
        [NotNull]
        [DefaultAttribute(0)]
        public int Reward2Amount { get; set; }

        public int Reward3 { get; set; }
        [NotNull]
        [DefaultAttribute(0)]
        public int Reward3Amount { get; set; }

        public int Reward4 { get; set; }
        [DefaultAttribute(0)]
        [NotNull]
        public int Reward4Amount { get; set; }

        public int Reward5 { get; set; }
        [NotNull]
        [DefaultAttribute(0)]
        public int Reward5Amount { get; set; }

        public int Reward6 { get; set; }
        [DefaultAttribute(0)]
        [NotNull]
        public int Reward6Amount { get; set; }

        public int Reward7 { get; set; }
        [NotNull]
        [DefaultAttribute(0)]
        public int Reward7Amount { get; set; }

        public int Reward8 { get; set; }
        [DefaultAttribute(0)]
        [NotNull]
        public int Reward8Amount { get; set; }
        /// <summary>
        /// EventAds defaults to false and is the one column here with a default but no NotNull.
        /// </summary>
        [DefaultAttribute(false)]
        public bool EventAds { get; set; }
    }
}
