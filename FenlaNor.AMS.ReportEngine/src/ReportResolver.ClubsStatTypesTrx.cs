/*
 * Resolves report key fields against officials, game-analysis persons, clubs, stat types,
 * qualifier values, transactions and cricket transactions held in a StoreLevel, and builds the
 * binding-item lists that name those keys. A key is split into a first token and a remainder. A
 * bare token reads one scalar off the located record, while a dotted key such as "Match.X" or
 * "Long3.Description" first finds a related record and then passes the remainder to that record's
 * resolver. Binding lists start as copies of static arrays and are extended with prefixed child
 * lists that mirror the navigation the resolvers accept. A key a resolver does not recognise, or a
 * store lookup that comes back empty, yields ReportResolverValueType.None with a null value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DalneTor.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using FenlaNor.AMS.Expressions;
using GA = DalneTor.GameAnalysis.Metadata;

namespace FenlaNor.AMS.ReportEngine
{
    public sealed partial class ReportResolver : IReportResolver
    {
        /// <summary>
        /// Finds an official by id and resolves a key against it. A bare token (empty remainder)
        /// reads one of the official's own fields. A key whose first token is "Person" with a
        /// remainder, such as "Person.Surname", follows the official's linked person id into the
        /// underlying person store and hands the rest of the key to ResolveValue_Person.
        /// parentMatch is only passed on to that call.
        /// </summary>
        private static ReportResolverValueType ResolveValue_AllOfficials(string keyFieldToken0, string keyFieldRemainder, out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel, int officialId, GA.Match parentMatch)
        {
            // benchmarkInfo is an out parameter and must be assigned on every path; only the
            // Person branch can replace it, through ResolveValue_Person.
            benchmarkInfo = null;

            GA.Official official;
            int personId;
            // FindAllOfficial supplies both the official and the id of its linked person; the
            // person id is kept for the Person branch below.
            if (!storeLevel.FindAllOfficial(officialId, out official, out personId))
            {
                value = null;
                return ReportResolverValueType.None;
            }
            // An empty remainder means the key named a field of the official itself; a non-empty
            // one means it named a field of a related record.
            if (string.IsNullOrEmpty(keyFieldRemainder))
            {
                switch (keyFieldToken0)
                {
                    case "OfficialId":
                        value = official.OfficialId;
                        return ReportResolverValueType.Int32;

                    case "FullName":
                        value = official.FullName;
                        return ReportResolverValueType.String;

                    case "Surname":
                        value = official.Surname;
                        return ReportResolverValueType.String;

                    case "OtherNames":
                        value = official.OtherNames;
                        return ReportResolverValueType.String;

                    case "Initials":
                        value = official.Initials;
                        return ReportResolverValueType.String;

                    // The official's Country value is returned under the CountryId key as an
                    // Int32.
                    case "CountryId":
                        value = official.Country;
                        return ReportResolverValueType.Int32;
                }
            }
            else
            {
                switch (keyFieldToken0)
                {
                    case "Person":
                        {
                            // An official with no linked person (FP.UnknownId) has nothing to
                            // navigate to, so the whole key resolves to None without touching the
                            // person store.
                            if (personId == FP.UnknownId)
                            {
                                value = null;
                                return ReportResolverValueType.None;
                            }
                            Person person;
                            InjurySummaryData injurySummary;
                            InjuryStatusData injuryStatus;
                            // The person is read from the underlying store together with its
                            // injury summary and injury status, which ResolveValue_Person takes as
                            // separate arguments.
                            if (!storeLevel.Person_FindInUnderlyingStore(personId, out person, out injurySummary, out injuryStatus))
                            {
                                value = null;
                                return ReportResolverValueType.None;
                            }
                            string subToken0;
                            string subRemainder;
                            // Splits the remainder once more, so "Person.Surname" reaches
                            // ResolveValue_Person as token "Surname" with an empty remainder, and
                            // deeper paths keep their tail.
                            SplitField(keyFieldRemainder, null, out subToken0, out subRemainder);

                            // The report environment's DateFrom and DateTo are passed in the date
                            // positions; the run of null arguments leaves every other optional
                            // context of ResolveValue_Person unset.
                            return ResolveValue_Person(subToken0, subRemainder, out value, out benchmarkInfo, storeLevel, person, injurySummary, injuryStatus, storeLevel.Environment.DateFrom, storeLevel.Environment.DateTo, null, null, null, null, null, null, null, null, parentMatch);
                        }
                }
            }

            // Reached for an unknown bare token, or for a dotted key whose first token is not
            // "Person".
            value = null;
            return ReportResolverValueType.None;
        }

        /// <summary>
        /// Builds the GA person binding list: the static GA person items first, then every person
        /// binding with its key prefixed "Person." and its display name prefixed "Person ". That is
        /// the key shape ResolveValue_AllGAPersons accepts for its Person branch.
        /// </summary>
        private static ReportBindingItem[] GetDataBindingItems_GAPerson(SiteParametersContext siteParams, Sport sport)
        {
            // Copying the static array into a new list means appending never alters
            // _dataBindingItems_GAPerson, and each call returns a fresh array.
            List<ReportBindingItem> bindings = new List<ReportBindingItem>(_dataBindingItems_GAPerson);

            // Person children are appended with a null reference, unlike the Trx children further
            // down, where each one references the Trx field it hangs from.
            AppendChildDataBindingItems(bindings, GetDataBindingItems_Person(siteParams, sport, false), "Person.", "Person ", null);

            return bindings.ToArray();
        }

        /// <summary>
        /// Same shape as ResolveValue_AllOfficials, keyed by GA person id. Bare tokens read the GA
        /// person's id and name fields, and "Person.&lt;field&gt;" is delegated to
        /// ResolveValue_Person when a linked person exists. This resolver has no CountryId key.
        /// </summary>
        private static ReportResolverValueType ResolveValue_AllGAPersons(string keyFieldToken0, string keyFieldRemainder, out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel, int gaPersonId, GA.Match parentMatch)
        {
            benchmarkInfo = null;

            GA.GAPerson gaPerson;
            int personId;
            // FindAllGAPerson returns the linked person id alongside the GA person; FP.UnknownId
            // there makes the Person branch resolve to None.
            if (!storeLevel.FindAllGAPerson(gaPersonId, out gaPerson, out personId))
            {
                value = null;
                return ReportResolverValueType.None;
            }
            if (string.IsNullOrEmpty(keyFieldRemainder))
            {
                switch (keyFieldToken0)
                {
                    case "GAPersonId":
                        value = gaPerson.GAPersonId;
                        return ReportResolverValueType.Int32;

                    case "FullName":
                        value = gaPerson.FullName;
                        return ReportResolverValueType.String;

                    case "Surname":
                        value = gaPerson.Surname;
                        return ReportResolverValueType.String;

                    case "OtherNames":
                        value = gaPerson.OtherNames;
                        return ReportResolverValueType.String;

                    case "Initials":
                        value = gaPerson.Initials;
                        return ReportResolverValueType.String;
                }
            }
            else
            {
                switch (keyFieldToken0)
                {
                    case "Person":
                        {
                            if (personId == FP.UnknownId)
                            {
                                value = null;
                                return ReportResolverValueType.None;
                            }
                            Person person;
                            InjurySummaryData injurySummary;
                            InjuryStatusData injuryStatus;
                            if (!storeLevel.Person_FindInUnderlyingStore(personId, out person, out injurySummary, out injuryStatus))
                            {
                                value = null;
                                return ReportResolverValueType.None;
                            }
                            string subToken0;
                            string subRemainder;
                            SplitField(keyFieldRemainder, null, out subToken0, out subRemainder);

                            // Passes the same environment date range, null options and parentMatch
                            // as the official path, so a person reached from a GA person resolves
                            // with the same arguments as one reached from an official.
                            return ResolveValue_Person(subToken0, subRemainder, out value, out benchmarkInfo, storeLevel, person, injurySummary, injuryStatus, storeLevel.Environment.DateFrom, storeLevel.Environment.DateTo, null, null, null, null, null, null, null, null, parentMatch);
                        }
                }
            }

            value = null;
            return ReportResolverValueType.None;
        }

        /// <summary>
        /// Returns a new copy of the static club bindings with nothing appended, matching
        /// ResolveValue_Club, which reads only bare tokens.
        /// </summary>
        public static ReportBindingItem[] GetDataBindingItems_Club(SiteParametersContext siteParams, Sport sport)
        {
            List<ReportBindingItem> bindings = new List<ReportBindingItem>(_dataBindingItems_Club);
            return bindings.ToArray();
        }

        /// <summary>
        /// Looks the club up by id across the store. A missing club yields None without calling
        /// ResolveValue_Club, which reads the club's members directly.
        /// </summary>
        private static ReportResolverValueType ResolveValue_AllClubs(string keyFieldToken0, string keyFieldRemainder, int clubId, out object value, StoreLevel storeLevel)
        {
            GA.Club club = storeLevel.FindAllClub(clubId);
            if (club != null)
                return ResolveValue_Club(keyFieldToken0, keyFieldRemainder, out value, club, storeLevel);

            value = null;
            return ReportResolverValueType.None;
        }

        /// <summary>
        /// Index-based entry: the club at that position in the store level is resolved the same way
        /// as a club found by id.
        /// </summary>
        private static ReportResolverValueType ResolveValue_Club(string keyFieldToken0, string keyFieldRemainder, out object value, StoreLevel storeLevel, int clubIndex)
        {
            return ResolveValue_Club(keyFieldToken0, keyFieldRemainder, out value, storeLevel.GetClubByIndex(clubIndex), storeLevel);
        }

        /// <summary>
        /// Only bare tokens are accepted; any non-empty remainder drops straight to None, so clubs
        /// have no navigable children. Several keys are aliases: "Club" and "ClubId" both give
        /// ClubId, and "Name" and "Description" both give Name.
        /// </summary>
        private static ReportResolverValueType ResolveValue_Club(string keyFieldToken0, string keyFieldRemainder, out object value, GA.Club club, StoreLevel storeLevel)
        {
            if (string.IsNullOrEmpty(keyFieldRemainder))
            {
                switch (keyFieldToken0)
                {
                    case "Club":
                    case "ClubId":
                        value = club.ClubId;
                        return ReportResolverValueType.Int32;

                    case "Name":
                    case "Description":
                        value = club.Name;
                        return ReportResolverValueType.String;

                    case "CoachId":
                        value = club.CoachId;
                        return ReportResolverValueType.Int32;

                    case "Code":
                        value = club.Code;
                        return ReportResolverValueType.String;

                    case "CountryId":
                        value = club.CountryId;
                        return ReportResolverValueType.Int32;

                    case "NickName":
                        value = club.NickName;
                        return ReportResolverValueType.String;

                    case "Image":
                        // The image is exposed as the id of a stored file, not as image data. A
                        // club with no image (FP.UnknownId) breaks out of the switch and resolves
                        // to None, so a report sees no value rather than the unknown-id marker.
                        int storedFileId = storeLevel.FindAllClubImageStoredFileId(club.ClubId);
                        if (storedFileId == FP.UnknownId)
                            break;
                        value = storedFileId;
                        return ReportResolverValueType.Int32;
                }
            }

            value = null;
            return ReportResolverValueType.None;
        }

        /// <summary>
        /// Fresh copy of the static stat type bindings, with nothing appended.
        /// </summary>
        public static ReportBindingItem[] GetDataBindingItems_StatType(SiteParametersContext siteParams, Sport sport)
        {
            List<ReportBindingItem> bindings = new List<ReportBindingItem>(_dataBindingItems_StatType);
            return bindings.ToArray();
        }

        /// <summary>
        /// Index-based entry: the stat type at that position in the store level is resolved like
        /// one found by code.
        /// </summary>
        private static ReportResolverValueType ResolveValue_StatType(string keyFieldToken0, string keyFieldRemainder, out object value, StoreLevel storeLevel, int statTypeIndex)
        {
            return ResolveValue_StatType(keyFieldToken0, keyFieldRemainder, out value, storeLevel.GetStatTypeByIndex(statTypeIndex), storeLevel);
        }

        /// <summary>
        /// Maps stat type keys to values. Boolean properties become Int32 1 or 0, so every result
        /// is either Int32 or String; for example, a visible stat type resolves "Visible" to 1.
        /// Only bare tokens are read; a remainder gives None.
        /// </summary>
        private static ReportResolverValueType ResolveValue_StatType(string keyFieldToken0, string keyFieldRemainder, out object value, GA.StatType statType, StoreLevel storeLevel)
        {
            if (string.IsNullOrEmpty(keyFieldRemainder))
            {
                switch (keyFieldToken0)
                {
                    case "Code":
                        value = statType.Code;
                        return ReportResolverValueType.String;
                    case "AcquisitionType":
                        // AcquisitionTypeId is cast to int so it is returned as a plain Int32.
                        value = (int)statType.AcquisitionTypeId;
                        return ReportResolverValueType.Int32;
                    case "ActiveFlag":
                        value = (statType.ActiveFlag ? 1 : 0);
                        return ReportResolverValueType.Int32;
                    case "AllowsUnknownPlayer":
                        value = (statType.AllowsUnknownPlayer ? 1 : 0);
                        return ReportResolverValueType.Int32;
                    // Like "Code", the anti-stat code is reported as a String.
                    case "AntiStatType":
                        value = statType.AntiCode;
                        return ReportResolverValueType.String;
                    case "CallLevel":
                        value = statType.CallLevel;
                        return ReportResolverValueType.Int32;
                    case "CallNumber":
                        value = statType.CallNumber;
                        return ReportResolverValueType.Int32;
                    case "ContinuityEndMask":
                        value = statType.ContinuityEndMask;
                        return ReportResolverValueType.Int32;
                    case "ContinuityStartMask":
                        value = statType.ContinuityStartMask;
                        return ReportResolverValueType.Int32;
                    case "Description":
                        value = statType.Description;
                        return ReportResolverValueType.String;
                    case "IsAntiStat":
                        value = (statType.IsAntiStat ? 1 : 0);
                        return ReportResolverValueType.Int32;
                    case "LeadInMillisecs":
                        value = statType.LeadInMillisecs;
                        return ReportResolverValueType.Int32;
                    case "LeadOutMillisecs":
                        value = statType.LeadOutMillisecs;
                        return ReportResolverValueType.Int32;
                    case "PlaylistBackColorArgb":
                        value = statType.PlaylistBackColorArgb;
                        return ReportResolverValueType.Int32;
                    case "PlaylistForeColorArgb":
                        value = statType.PlaylistForeColorArgb;
                        return ReportResolverValueType.Int32;
                    case "Points":
                        value = statType.Points;
                        return ReportResolverValueType.Int32;
                    case "PossessionAction":
                        value = statType.PossessionAction;
                        return ReportResolverValueType.Int32;
                    case "Qualifier2":
                        // Qualifier2 to Qualifier9 call GetQualifier with the same number. There
                        // is no Qualifier1 key, which matches the Trx resolver, where qualifier
                        // values are looked up only for Long2 to Long9.
                        value = statType.GetQualifier(2);
                        return ReportResolverValueType.Int32;
                    case "Qualifier3":
                        value = statType.GetQualifier(3);
                        return ReportResolverValueType.Int32;
                    case "Qualifier4":
                        value = statType.GetQualifier(4);
                        return ReportResolverValueType.Int32;
                    case "Qualifier5":
                        value = statType.GetQualifier(5);
                        return ReportResolverValueType.Int32;
                    case "Qualifier6":
                        value = statType.GetQualifier(6);
                        return ReportResolverValueType.Int32;
                    case "Qualifier7":
                        value = statType.GetQualifier(7);
                        return ReportResolverValueType.Int32;
                    case "Qualifier8":
                        value = statType.GetQualifier(8);
                        return ReportResolverValueType.Int32;
                    case "Qualifier9":
                        value = statType.GetQualifier(9);
                        return ReportResolverValueType.Int32;
                    case "RequiresDistance":
                        value = (statType.RequiresDistance ? 1 : 0);
                        return ReportResolverValueType.Int32;
                    case "RequiresElapsedMillisecs":
                        value = (statType.RequiresElapsedMillisecs ? 1 : 0);
                        return ReportResolverValueType.Int32;
                    case "RequiresFreeReason":
                        value = (statType.RequiresFreeReason ? 1 : 0);
                        return ReportResolverValueType.Int32;
                    case "RequiresOfficial":
                        value = (statType.RequiresOfficial ? 1 : 0);
                        return ReportResolverValueType.Int32;
                    case "RequiresOpposition":
                        value = (statType.RequiresOpposition ? 1 : 0);
                        return ReportResolverValueType.Int32;
                    case "RequiresOppositionPlayer":
                        value = (statType.RequiresOppositionPlayer ? 1 : 0);
                        return ReportResolverValueType.Int32;
                    case "RequiresPlayer":
                        value = (statType.RequiresPlayer ? 1 : 0);
                        return ReportResolverValueType.Int32;
                    case "RequiresPositionCode":
                        value = (statType.RequiresPositionCode ? 1 : 0);
                        return ReportResolverValueType.Int32;
                    case "RequiresTackle":
                        value = (statType.RequiresTackle ? 1 : 0);
                        return ReportResolverValueType.Int32;
                    case "RequiresTeam":
                        value = (statType.RequiresTeam ? 1 : 0);
                        return ReportResolverValueType.Int32;
                    case "RequiresZone":
                        value = (statType.RequiresZone ? 1 : 0);
                        return ReportResolverValueType.Int32;
                    case "SortOrder":
                        value = statType.SortOrder;
                        return ReportResolverValueType.Int32;
                    case "SummaryLevel":
                        value = statType.SummaryLevel;
                        return ReportResolverValueType.Int32;
                    case "TimelineBackColorArgb":
                        value = statType.TimelineBackColorArgb;
                        return ReportResolverValueType.Int32;
                    case "TimelineForeColorArgb":
                        value = statType.TimelineForeColorArgb;
                        return ReportResolverValueType.Int32;
                    case "Visible":
                        value = (statType.Visible ? 1 : 0);
                        return ReportResolverValueType.Int32;
                }
            }

            value = null;
            return ReportResolverValueType.None;
        }

        /// <summary>
        /// Fresh copy of the static qualifier value bindings. GetDataBindingItems_Trx also uses
        /// this list as the child list under each of Long2 to Long9.
        /// </summary>
        public static ReportBindingItem[] GetDataBindingItems_QualifierValue(SiteParametersContext siteParams, Sport sport)
        {
            List<ReportBindingItem> bindings = new List<ReportBindingItem>(_dataBindingItems_QualifierValue);
            return bindings.ToArray();
        }

        /// <summary>
        /// Index-based entry: the qualifier value at that position in the store level is resolved
        /// like one found by qualifier and value.
        /// </summary>
        private static ReportResolverValueType ResolveValue_QualifierValue(string keyFieldToken0, string keyFieldRemainder, out object value, StoreLevel storeLevel, int qualifierValueIndex)
        {
            return ResolveValue_QualifierValue(keyFieldToken0, keyFieldRemainder, out value, storeLevel.GetQualifierValueByIndex(qualifierValueIndex), storeLevel);
        }

        /// <summary>
        /// A qualifier value pairs a Qualifier number with a Value. This resolver exposes both,
        /// plus the description and the active flag, with the flag given as 1 or 0.
        /// </summary>
        private static ReportResolverValueType ResolveValue_QualifierValue(string keyFieldToken0, string keyFieldRemainder, out object value, GA.QualifierValue qualifierValue, StoreLevel storeLevel)
        {
            if (string.IsNullOrEmpty(keyFieldRemainder))
            {
                switch (keyFieldToken0)
                {
                    case "ActiveFlag":
                        value = (qualifierValue.ActiveFlag ? 1 : 0);
                        return ReportResolverValueType.Int32;

                    case "Value":
                        value = qualifierValue.Value;
                        return ReportResolverValueType.Int32;

                    case "Description":
                        value = qualifierValue.Description;
                        return ReportResolverValueType.String;

                    case "Qualifier":
                        value = qualifierValue.Qualifier;
                        return ReportResolverValueType.Int32;
                }
            }

            value = null;
            return ReportResolverValueType.None;
        }

        #region Data Binding Items

        /// <summary>
        /// Builds the Trx binding list in a fixed order: the static Trx items, then Long1 to Long9,
        /// then the qualifier value bindings under each of "Long2." to "Long9.", then the match,
        /// club and stat type children. Each added child carries a ReportBindingReference to the
        /// Trx field it hangs from; for example, "Club." points at fldClub.
        /// </summary>
        public static ReportBindingItem[] GetDataBindingItems_Trx(SiteParametersContext siteParams, Sport sport)
        {
            List<ReportBindingItem> bindings = new List<ReportBindingItem>(_dataBindingItems_Trx);
            // Fetched once and appended eight times, once for each long field that can carry a
            // qualifier.
            ReportBindingItem[] qualBindings = GetDataBindingItems_QualifierValue(siteParams, sport);
            ReportBindingItem[] longBindings = GetTrx_DataBindingItems_Longs();
            bindings.AddRange(longBindings);

            // Starts at 2: Long1 gets no qualifier children, mirroring ResolveValue_Trx, which
            // resolves "LongN.<field>" only for N from 2 to 9. For index 3 the children get key
            // prefix "Long3." and display prefix "Long 3 ", and they reference the field index
            // returned for long number 3.
            for (int index = 2; index <= 9; index++)
            {
                GA.TrxFieldIndex tfi = GA.TrxMetadata.GetLongFieldIndexByNumber(index);
                AppendChildDataBindingItems(bindings, qualBindings, "Long" + index.ToString(CultureInfo.InvariantCulture) + ".", "Long " + index.ToString(CultureInfo.InvariantCulture) + " ", new ReportBindingReference(ReportBreakdownType.Trx, (int)tfi));
            }

            ReportBindingItem[] matchBindings = GetDataBindingItems_Match(siteParams, sport);
            ReportBindingItem[] clubBindings = GetDataBindingItems_Club(siteParams, sport);
            ReportBindingItem[] statTypeBindings = GetDataBindingItems_StatType(siteParams, sport);

            AppendChildDataBindingItems(bindings, matchBindings, "Match.", "Match ", new ReportBindingReference(ReportBreakdownType.Trx, (int)GA.TrxFieldIndex.fldMatch));
            AppendChildDataBindingItems(bindings, clubBindings, "Club.", "Club ", new ReportBindingReference(ReportBreakdownType.Trx, (int)GA.TrxFieldIndex.fldClub));
            // The StatType children reference fldTrxType because the resolver finds the stat type
            // through the transaction's TrxType code.
            AppendChildDataBindingItems(bindings, statTypeBindings, "StatType.", "Stat Type ", new ReportBindingReference(ReportBreakdownType.Trx, (int)GA.TrxFieldIndex.fldTrxType));

            return bindings.ToArray();
        }

        /// <summary>
        /// Creates exactly nine Integer bindings keyed Long1 to Long9. Each references the Trx
        /// field index that GetLongFieldIndexByNumber returns for its number, and slot index-1
        /// keeps them in number order.
        /// </summary>
        private static ReportBindingItem[] GetTrx_DataBindingItems_Longs()
        {
            ReportBindingItem[] bindings = new ReportBindingItem[9];

            for (int index = 1; index <= 9; index++)
            {
                GA.TrxFieldIndex tfi = GA.TrxMetadata.GetLongFieldIndexByNumber(index);
                // The key digits are formatted with the invariant culture, the same culture
                // ResolveValue_Trx uses to parse them back.
                bindings[index - 1] = new ReportBindingItem("Long" + index.ToString(CultureInfo.InvariantCulture), "Long " + index.ToString(), FPValueType.Integer, 0, FP.UnknownId, new ReportBindingReference(ReportBreakdownType.Trx, (int)tfi));
            }
            return bindings;
        }
        #endregion

        #region ResolveValue
        /// <summary>
        /// Entry point by identity: finds the transaction from match id, call number and
        /// transaction id, and only then splits the full key into its first token and remainder for
        /// the main resolver. An unknown transaction yields None before the key is examined.
        /// </summary>
        private static ReportResolverValueType ResolveValue_Trx(int matchId, int callNumber, int trxId, string keyField, out object value, StoreLevel storeLevel)
        {
            GA.Trx trx = storeLevel.FindAllTrx(matchId, callNumber, trxId);
            if (trx == null)
            {
                value = null;
                return ReportResolverValueType.None;
            }
            string token0;
            string remainder;
            SplitField(keyField, null, out token0, out remainder);
            return ResolveValue_Trx(token0, remainder, out value, trx, storeLevel);
        }

        /// <summary>
        /// Index-based entry: the transaction at that position in the store level goes to the same
        /// resolver as one found by identity.
        /// </summary>
        private static ReportResolverValueType ResolveValue_Trx(string keyFieldToken0, string keyFieldRemainder, out object value, StoreLevel storeLevel, int trxIndex)
        {
            return ResolveValue_Trx(keyFieldToken0, keyFieldRemainder, out value, storeLevel.GetTrxByIndex(trxIndex), storeLevel);
        }

        /// <summary>
        /// Resolves a transaction key in two stages. With an empty remainder it first tries the
        /// transaction's own scalars, then a bare "LongN" for N from 1 to 9. Anything still
        /// unresolved, dotted or not, reaches the navigation block. That block follows Match, Club,
        /// StatType or a qualifier-bearing long field to a related record and passes the remainder
        /// to that record's resolver.
        /// </summary>
        private static ReportResolverValueType ResolveValue_Trx(string keyFieldToken0, string keyFieldRemainder, out object value, GA.Trx trx, StoreLevel storeLevel)
        {
            if (string.IsNullOrEmpty(keyFieldRemainder))
            {
                switch (keyFieldToken0)
                {
                    case "MatchId":
                        value = trx.MatchId;
                        return ReportResolverValueType.Int32;

                    case "CallNumber":
                        value = trx.CallNumber;
                        return ReportResolverValueType.Int32;

                    case "TrxId":
                        value = trx.Id;
                        return ReportResolverValueType.Int32;

                    case "TrxType":
                        value = trx.TrxType;
                        // TrxType is the stat type code string, the same value used below to find
                        // the transaction's StatType.
                        return ReportResolverValueType.String;

                    case "ClubId":
                        value = trx.ClubId;
                        return ReportResolverValueType.Int32;

                    case "PlayerId":
                        value = trx.PlayerId;
                        return ReportResolverValueType.Int32;

                    case "OfficialId":
                        value = trx.OfficialId;
                        return ReportResolverValueType.Int32;
                        
                    case "FreeReason":
                        value = trx.FreeReasonId;
                        return ReportResolverValueType.Int32;

                    case "ZoneId":
                        value = trx.ZoneId;
                        return ReportResolverValueType.Int32;

                    case "MilliSecs":
                        value = trx.Millisecs;
                        return ReportResolverValueType.Int32;

                    case "EndMillisecs":
                        value = trx.EndMillisecs;
                        return ReportResolverValueType.Int32;

                    case "GameMilliSecs":
                        value = trx.GameMillisecs;
                        return ReportResolverValueType.Int32;

                    case "PeriodId":
                        value = trx.PeriodId;
                        return ReportResolverValueType.Int32;
                }

                // Bare long fields: for "Long4", the text after the prefix parses as 4 and the raw
                // stored number comes from GetLongByNumber. NumberStyles.Integer also accepts a
                // sign or leading zeros, so "Long04" is read as 4. Text that does not parse, or a
                // number outside 1 to 9 such as "Long10", falls through to the next block.
                if (keyFieldToken0.StartsWith("Long", StringComparison.Ordinal))
                {
                    int num;
                    if (int.TryParse(keyFieldToken0.Substring("Long".Length), NumberStyles.Integer, CultureInfo.InvariantCulture, out num) && (num > 0 && num <= 9))
                    {
                        value = trx.GetLongByNumber(num);
                        return ReportResolverValueType.Int32;
                    }
                }
            }

            {
                // This block has no else, so it runs both for dotted keys and for bare tokens that
                // the switch above did not match. Each failed lookup breaks out to the final None.
                switch (keyFieldToken0)
                {
                    case "Match":
                        {
                            GA.Match match;
                            IList<GA.StatsSummaryCricket> statsSummariesCricket;
                            IList<GA.SummarySecs> summarySecses;
                            // Match navigation uses the transaction's MatchId and passes the
                            // match's cricket summaries and summary seconds through to
                            // ResolveValue_Match. The benchmark info that call produces is
                            // discarded, because this resolver has no benchmark output.
                            if (storeLevel.FindAllMatch(trx.MatchId, out match, out statsSummariesCricket, out summarySecses))
                            {
                                string subToken0;
                                string subRemainder;
                                // The remainder is split again, so "Match.X" reaches
                                // ResolveValue_Match as token "X".
                                SplitField(keyFieldRemainder, "", out subToken0, out subRemainder);

                                return ResolveValue_Match(subToken0, subRemainder, out value, out ReportBenchmarkInfo benchmarkInfo, storeLevel, match, statsSummariesCricket, summarySecses, null);
                            }
                        }
                        break;

                    case "Club":
                        {
                            // Club navigation uses the transaction's ClubId; a transaction whose
                            // club is not in the store resolves to None.
                            GA.Club club = storeLevel.FindAllClub(trx.ClubId);
                            if (club != null)
                            {
                                string subToken0;
                                string subRemainder;
                                SplitField(keyFieldRemainder, "", out subToken0, out subRemainder);

                                return ResolveValue_Club(subToken0, subRemainder, out value, club, storeLevel);
                            }
                        }
                        break;

                    case "StatType":
                        {
                            // The stat type is found by the transaction's TrxType code, so
                            // "StatType.Points" gives the Points of the stat type that classifies
                            // this transaction.
                            GA.StatType statType = storeLevel.FindAllStatType(trx.TrxType);
                            if (statType != null)
                            {
                                string subToken0;
                                string subRemainder;
                                SplitField(keyFieldRemainder, "", out subToken0, out subRemainder);

                                return ResolveValue_StatType(subToken0, subRemainder, out value, statType, storeLevel);
                            }
                        }
                        break;
                }

                // Qualifier navigation for "LongN.<field>" with N from 2 to 9. The stat type's
                // qualifier number N says which qualifier the long field holds, and the field's
                // stored number is the value within that qualifier.
                if (keyFieldToken0.StartsWith("Long", StringComparison.Ordinal))
                {
                    int num;
                    if (int.TryParse(keyFieldToken0.Substring("Long".Length), NumberStyles.Integer, CultureInfo.InvariantCulture, out num) && (num >= 2 && num <= 9))
                    {
                        GA.StatType statType = storeLevel.FindAllStatType(trx.TrxType);
                        if (statType != null)
                        {
                            int qualifier = statType.GetQualifier(num);
                            // For example, if Long3 holds 7 and the stat type's qualifier 3 is 12,
                            // then "Long3.Description" resolves to the description of the
                            // qualifier value with qualifier 12 and value 7. If no such pair is
                            // stored, the key gives None.
                            GA.QualifierValue qualifierValue = storeLevel.FindAllQualifierValue(qualifier, trx.GetLongByNumber(num));
                            if (qualifierValue != null)
                            {
                                string subToken0;
                                string subRemainder;
                                SplitField(keyFieldRemainder, "", out subToken0, out subRemainder);

                                return ResolveValue_QualifierValue(subToken0, subRemainder, out value, qualifierValue, storeLevel);
                            }
                        }
                    }
                }
            }

            // Reached for unknown tokens, failed lookups and long numbers outside the accepted
            // ranges.
            value = null;
            return ReportResolverValueType.None;
        }
        #endregion

        #region GetDataBindingItems_TrxCricket
        /// <summary>
        /// Fresh copy of the static cricket transaction bindings, with nothing appended.
        /// </summary>
        public static ReportBindingItem[] GetDataBindingItems_TrxCricket(SiteParametersContext siteParams, Sport sport)
        {
            List<ReportBindingItem> bindings = new List<ReportBindingItem>(_dataBindingItems_TrxCricket);
            return bindings.ToArray();
        }

        #endregion

        #region ResolveValue_TrxCricket
        /// <summary>
        /// Index-based entry. The cricket resolver takes no store level because it reads only the
        /// cricket transaction's own fields.
        /// </summary>
        private static ReportResolverValueType ResolveValue_TrxCricket(string keyFieldToken0, string keyFieldRemainder, out object value, StoreLevel storeLevel, int trxCricketIndex)
        {
            return ResolveValue_TrxCricket(keyFieldToken0, keyFieldRemainder, out value, storeLevel.GetTrxCricketByIndex(trxCricketIndex));
        }

        /// <summary>
        /// Only bare tokens are read; there is no navigation from a cricket transaction to related
        /// records. TrxTypeId, Over, BallInOver and FairBallInOver are cast to int, so each result
        /// is an Int32.
        /// </summary>
        private static ReportResolverValueType ResolveValue_TrxCricket(string keyFieldToken0, string keyFieldRemainder, out object value, GA.TrxCricket trxCricket)
        {
            if (string.IsNullOrEmpty(keyFieldRemainder))
            {
                switch (keyFieldToken0)
                {
                    case "MatchId":
                        value = trxCricket.MatchId;
                        return ReportResolverValueType.Int32;

                    case "TeamBattingId":
                        value = trxCricket.TeamBattingId;
                        return ReportResolverValueType.Int32;

                    case "InningId":
                        value = trxCricket.InningId;
                        return ReportResolverValueType.Int32;

                    case "TrxId":
                        value = trxCricket.Id;
                        return ReportResolverValueType.Int32;

                    case "TrxTypeId":
                        value = (int)trxCricket.TrxTypeId;
                        return ReportResolverValueType.Int32;

                    case "StrikerId":
                        value = trxCricket.StrikerId;
                        return ReportResolverValueType.Int32;

                    case "TeamBowlingId":
                        value = trxCricket.TeamBowlingId;
                        return ReportResolverValueType.Int32;

                    case "NonStrikerId":
                        value = trxCricket.NonStrikerId;
                        return ReportResolverValueType.Int32;

                    case "BowlerId":
                        value = trxCricket.BowlerId;
                        return ReportResolverValueType.Int32;

                    // Fielder keys are numbered from 1 while GetFielderIdByIndex is zero-based:
                    // "Fielder1Id" reads index 0 and "Fielder5Id" reads index 4.
                    case "Fielder1Id":
                        value = trxCricket.GetFielderIdByIndex(0);
                        return ReportResolverValueType.Int32;

                    case "Fielder2Id":
                        value = trxCricket.GetFielderIdByIndex(1);
                        return ReportResolverValueType.Int32;

                    case "Fielder3Id":
                        value = trxCricket.GetFielderIdByIndex(2);
                        return ReportResolverValueType.Int32;

                    case "Fielder4Id":
                        value = trxCricket.GetFielderIdByIndex(3);
                        return ReportResolverValueType.Int32;

                    case "Fielder5Id":
                        value = trxCricket.GetFielderIdByIndex(4);
                        return ReportResolverValueType.Int32;

                    case "OfficialId":
                        value = trxCricket.OfficialId;
                        return ReportResolverValueType.Int32;

                    case "Over":
                        value = (int)trxCricket.Over;
                        return ReportResolverValueType.Int32;

                    case "BallsInOver":
                        value = (int)trxCricket.BallInOver;
                        return ReportResolverValueType.Int32;

                    case "FairBallsInOver":
                        value = (int)trxCricket.FairBallInOver;
                        return ReportResolverValueType.Int32;
                }
            }
            value = null;
            return ReportResolverValueType.None;
        }
        #endregion

        /// <summary>
        /// Intersects two optional index arrays. A null array imposes no restriction, so the other
        /// array is returned as the same instance, and the result is null only when both inputs are
        /// null.
        /// </summary>
        private static int[] CombineIndexArrays(int[] indexes1, int[] indexes2)
        {
            if (indexes1 == null)
                return indexes2;
            if (indexes2 == null)
                return indexes1;

            int[] smaller;
            int[] larger;
            if (indexes1.Length < indexes2.Length)
            {
                smaller = indexes1;
                larger = indexes2;
            }
            else
            {
                smaller = indexes2;
                larger = indexes1;
            }
            // LINQ Intersect yields distinct elements in the order of its first sequence, so the
            // result follows the larger array's order with duplicates removed; when the lengths
            // are equal, indexes1 counts as the larger. Example: indexes1 {1,2,3,4} and indexes2
            // {4,2,2} give {2,4}.
            return larger.Intersect(smaller).ToArray();
        }
    }
}
