/*
 * Bundles one person's injury list with dictionaries keyed by int that map to onset dates and to
 * lists of status date ranges. The fields are readonly, but the collections they point to can
 * still be changed.
 */
using System;
using System.Collections.Generic;

namespace FenlaNor.AMS.Metadata
{
    public sealed class InjuryStatusData
    {
        public readonly int PersonId;
        public readonly IList<InjuryInfo> InjuryInfos;
        public readonly Dictionary<int, DateTime> OnsetDateByInjury;
        public readonly Dictionary<int, List<InjuryStatusDateRange>> DateRangesByInjuryAll;
        public readonly Dictionary<int, List<InjuryStatusDateRange>> DateRangesByInjuryMonitorOnly;

        /// <summary>
        /// Creates empty collections. InjuryInfos is a zero-length array, so adding to it through
        /// the IList throws instead of growing.
        /// </summary>
        public InjuryStatusData(int personId)
        {
            PersonId = personId;
            InjuryInfos = new InjuryInfo[0];
            OnsetDateByInjury = new Dictionary<int, DateTime>();
            DateRangesByInjuryAll = new Dictionary<int, List<InjuryStatusDateRange>>();
            DateRangesByInjuryMonitorOnly = new Dictionary<int, List<InjuryStatusDateRange>>();
        }

        /// <summary>
        /// Stores the caller's collections as given, not copies, so later changes the caller makes
        /// are visible here.
        /// </summary>
        public InjuryStatusData(int personId, IList<InjuryInfo> injuryDataTable
            , Dictionary<int, DateTime> onsetDateByInjury
            , Dictionary<int, List<InjuryStatusDateRange>> dateRangesByInjuryAll
            , Dictionary<int, List<InjuryStatusDateRange>> dateRangesByInjuryMonitorOnly)
        {
            PersonId = personId;
            InjuryInfos = injuryDataTable;
            OnsetDateByInjury = onsetDateByInjury;
            DateRangesByInjuryAll = dateRangesByInjuryAll;
            DateRangesByInjuryMonitorOnly = dateRangesByInjuryMonitorOnly;
        }

        /// <summary>
        /// Takes no onset dates and starts OnsetDateByInjury as a new empty dictionary, so reading
        /// it is safe but finds nothing.
        /// </summary>
        public InjuryStatusData(int personId, IList<InjuryInfo> injuryDataTable, Dictionary<int, List<InjuryStatusDateRange>> dateRangesByInjuryAll
            , Dictionary<int, List<InjuryStatusDateRange>> dateRangesByInjuryMonitorOnly)
        {
            PersonId = personId;
            InjuryInfos = injuryDataTable;
            OnsetDateByInjury = new Dictionary<int, DateTime>();
            DateRangesByInjuryAll = dateRangesByInjuryAll;
            DateRangesByInjuryMonitorOnly = dateRangesByInjuryMonitorOnly;
        }
    }
}
