/*
 * Builds report resolvers for a report data source and its nested child data sources. The public
 * factory creates one Store and EnvironmentNameTable, turns the load flags into separate booleans
 * and hands everything to the internal factory. That factory loads a StoreLevel for the source's
 * breakdowns, builds the core rows from it, constructs the resolver, and then populates child data
 * sources with the same store, name table and flags, passing the new level as their parent. Child
 * resolvers take the same internal path with the child marker set, while the copy variant reuses
 * an existing resolver's rows and level under new breakdown parameters.
 */
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using DalneTor.Utilities;

namespace FenlaNor.AMS.ReportEngine
{
    public sealed partial class ReportResolver : IReportResolver
    {
        /// <summary>
        /// Rows produced by BuildRows for this resolver's store level; a resolver made by
        /// CreateForChildDataSourceCopy holds the same array reference, not a copy.
        /// </summary>
        private CoreRow[] _coreRows;
        private StoreLevel _storeLevel;
        private CoreBreakdownParameters _coreBreakdownParameters;
        /// <summary>
        /// Current position within _coreRows; every constructor call resets it to 0.
        /// </summary>
        private int _coreRowIndex;

        /// <summary>
        /// Private, so instances come only from the static factories below, and each one starts at
        /// the first row.
        /// </summary>
        private ReportResolver(CoreRow[] coreRows, StoreLevel storeLevel, CoreBreakdownParameters coreBreakdownParameters)
        {
            _coreRows = coreRows;
            _storeLevel = storeLevel;
            _coreBreakdownParameters = coreBreakdownParameters;
            _coreRowIndex = 0;
        }

        /// <summary>
        /// Entry point for a top-level data source: it passes isChildDataSource as false and
        /// parentStoreLevel as null, unlike the child path. Each flag is tested with (loadFlags
        /// &amp; X) == X, which is true only when all bits of X are set; with loadFlags =
        /// PersonPortraits | GroupImages, only loadPersonPortraits and loadGroupImages come out
        /// true.
        /// </summary>
        public static ReportResolver CreateForDataSource(IReportResolverDataSource resolverDataSource, ReportDefinition reportDefinition, FenlaNor.AMS.Reporting.ReportDataSource dataSource, ReportEnvironment environment, ReportLayoutLoadFlags loadFlags)
        {
            // Created once here and passed down unchanged, so every child resolver in the tree
            // works against this same Store and name table.
            Store store = new Store(resolverDataSource, reportDefinition, environment);
            EnvironmentNameTable environmentNameTable = new EnvironmentNameTable(store);
            // Breakdown parameters are derived from the same Breakdowns array that the internal
            // factory later reads to load the store level and build rows.
            CoreBreakdownParameters coreBreakdownParameters = CoreBreakdownParameters.CreateForBreakdowns(dataSource.Breakdowns);
            var loadPersonPortraits = ((loadFlags & ReportLayoutLoadFlags.PersonPortraits) == ReportLayoutLoadFlags.PersonPortraits);
            var loadInjurySummaryDataByPerson = ((loadFlags & ReportLayoutLoadFlags.InjurySummaryDataByPerson) == ReportLayoutLoadFlags.InjurySummaryDataByPerson);
            var loadInjuryStatusDataByPerson = ((loadFlags & ReportLayoutLoadFlags.InjuryStatusByPerson) == ReportLayoutLoadFlags.InjuryStatusByPerson);
            var loadInjuryStatusDataByMedicalEvent = ((loadFlags & ReportLayoutLoadFlags.InjuryStatusByMedicalEvent) == ReportLayoutLoadFlags.InjuryStatusByMedicalEvent);
            var loadGroupImages = ((loadFlags & ReportLayoutLoadFlags.GroupImages) == ReportLayoutLoadFlags.GroupImages);
            var loadClubImages = ((loadFlags & ReportLayoutLoadFlags.ClubImages) == ReportLayoutLoadFlags.ClubImages);
            var loadSeriesImages = ((loadFlags & ReportLayoutLoadFlags.SeriesImages) == ReportLayoutLoadFlags.SeriesImages);
            var loadInjuryStatusDataByGroup = ((loadFlags & ReportLayoutLoadFlags.InjuryStatusByGroup) == ReportLayoutLoadFlags.InjuryStatusByGroup);
            var loadMatchStatsSummaryCricket = ((loadFlags & ReportLayoutLoadFlags.MatchStatsSummaryCricket) == ReportLayoutLoadFlags.MatchStatsSummaryCricket);
            var loadMatchSummarySecs = ((loadFlags & ReportLayoutLoadFlags.MatchSummarySecs) == ReportLayoutLoadFlags.MatchSummarySecs);
            var loadSCTypeImages = ((loadFlags & ReportLayoutLoadFlags.SCTypeImages) == ReportLayoutLoadFlags.SCTypeImages);
            var loadStoredFileParentFolders = ((loadFlags & ReportLayoutLoadFlags.StoredFileParentFolders) == ReportLayoutLoadFlags.StoredFileParentFolders);
            var loadStatTypes = ((loadFlags & ReportLayoutLoadFlags.StatTypes) == ReportLayoutLoadFlags.StatTypes);
            var loadQualifierValues = ((loadFlags & ReportLayoutLoadFlags.QualifierValues) == ReportLayoutLoadFlags.QualifierValues);
            var loadPersonProfileData = ((loadFlags & ReportLayoutLoadFlags.PersonProfileData) == ReportLayoutLoadFlags.PersonProfileData);
            var loadThumbnailImages = ((loadFlags & ReportLayoutLoadFlags.ThumbnailImages) == ReportLayoutLoadFlags.ThumbnailImages);
            // The booleans are positional and all of the same type, so their order must match the
            // parameter list exactly; swapping two of them still compiles and silently loads the
            // wrong data.
            return CreateForDataSourceInternal(resolverDataSource, dataSource, coreBreakdownParameters, store, environmentNameTable, false, null, loadPersonPortraits, loadInjurySummaryDataByPerson, loadInjuryStatusDataByPerson, loadInjuryStatusDataByMedicalEvent, loadGroupImages, loadInjuryStatusDataByGroup, loadClubImages, loadSeriesImages, loadMatchStatsSummaryCricket, loadMatchSummarySecs, loadSCTypeImages, loadStoredFileParentFolders, loadStatTypes, loadQualifierValues, loadPersonProfileData, loadThumbnailImages, reportDefinition);
        }

        /// <summary>
        /// Differs from the top-level path only in passing true and the parent's StoreLevel, so the
        /// child's level can be loaded in relation to its parent's.
        /// </summary>
        private static ReportResolver CreateForChildDataSource(IReportResolverDataSource resolverDataSource, FenlaNor.AMS.Reporting.ReportDataSource dataSource, CoreBreakdownParameters coreBreakdownParameters, Store store, EnvironmentNameTable environmentNameTable, StoreLevel parentStoreLevel, bool loadPersonPortraits, bool loadInjurySummaryDataByPerson, bool loadInjuryStatusDataByPerson, bool loadInjuryStatusDataByMedicalEvent, bool loadGroupImages, bool loadInjuryStatusDataByGroup, bool loadClubImages, bool loadSeriesImages, bool loadMatchStatsSummaryCricket, bool loadMatchSummarySecs, bool loadSCTypeImages, bool loadStoredFileParentFolders, bool loadStatTypes, bool loadQualifierValues, bool loadPersonProfileData, bool loadThumbnailImages, ReportDefinition definition)
        {
            return CreateForDataSourceInternal(resolverDataSource, dataSource, coreBreakdownParameters, store, environmentNameTable, true, parentStoreLevel, loadPersonPortraits, loadInjurySummaryDataByPerson, loadInjuryStatusDataByPerson, loadInjuryStatusDataByMedicalEvent, loadGroupImages, loadInjuryStatusDataByGroup, loadClubImages, loadSeriesImages, loadMatchStatsSummaryCricket, loadMatchSummarySecs, loadSCTypeImages, loadStoredFileParentFolders, loadStatTypes, loadQualifierValues, loadPersonProfileData, loadThumbnailImages, definition);
        }

        /// <summary>
        /// Shares the row array and store level of the given resolver by reference and changes only
        /// the breakdown parameters, so nothing is reloaded.
        /// </summary>
        private static ReportResolver CreateForChildDataSourceCopy(ReportResolver resolver, CoreBreakdownParameters coreBreakdownParameters)
        {
            return new ReportResolver(resolver._coreRows, resolver._storeLevel, coreBreakdownParameters);
        }
        /// <summary>
        /// The order of steps matters: the store level must exist before BuildRows can use it, and
        /// the resolver must be constructed before PopulateChildDataSources can run, because that
        /// is an instance method given storeLevel as the parent for the children.
        /// </summary>
        private static ReportResolver CreateForDataSourceInternal(IReportResolverDataSource resolverDataSource, FenlaNor.AMS.Reporting.ReportDataSource dataSource, CoreBreakdownParameters coreBreakdownParameters, Store store, EnvironmentNameTable environmentNameTable, bool isChildDataSource, StoreLevel parentStoreLevel, bool loadPersonPortraits, bool loadInjurySummaryDataByPerson, bool loadInjuryStatusDataByPerson, bool loadInjuryStatusDataByMedicalEvent, bool loadGroupImages, bool loadInjuryStatusDataByGroup, bool loadClubImages, bool loadSeriesImages, bool loadMatchStatsSummaryCricket, bool loadMatchSummarySecs, bool loadSCTypeImages, bool loadStoredFileParentFolders, bool loadStatTypes, bool loadQualifierValues, bool loadPersonProfileData, bool loadThumbnailImages, ReportDefinition definition)
        {
            ReportBreakdown[] breakdowns = dataSource.Breakdowns;
            var storeLevel = LoadStoreLevel(resolverDataSource, breakdowns, store, environmentNameTable, isChildDataSource, parentStoreLevel, loadPersonPortraits, loadInjurySummaryDataByPerson, loadInjuryStatusDataByPerson, loadInjuryStatusDataByMedicalEvent, loadGroupImages, loadInjuryStatusDataByGroup, loadClubImages, loadSeriesImages, loadMatchStatsSummaryCricket, loadMatchSummarySecs, loadSCTypeImages, loadStoredFileParentFolders, loadStatTypes, loadQualifierValues, loadPersonProfileData, loadThumbnailImages, definition);
            ReportResolver reportResolver = new ReportResolver(BuildRows(environmentNameTable, storeLevel, breakdowns, coreBreakdownParameters), storeLevel, coreBreakdownParameters);
            // Children are filled only after this resolver's own rows are built, using the same
            // store, name table, flags and definition.
            reportResolver.PopulateChildDataSources(resolverDataSource, dataSource, breakdowns, store, environmentNameTable, storeLevel, loadPersonPortraits, loadInjurySummaryDataByPerson, loadInjuryStatusDataByPerson, loadInjuryStatusDataByMedicalEvent, loadGroupImages, loadInjuryStatusDataByGroup, loadClubImages, loadSeriesImages, loadMatchStatsSummaryCricket, loadMatchSummarySecs, loadSCTypeImages, loadStoredFileParentFolders, loadStatTypes, loadQualifierValues, loadPersonProfileData, loadThumbnailImages, definition);
            return reportResolver;
        }
        /// <summary>
        /// Builds a lookup from the integer value of a ReportBreakdownType to its item name, with
        /// slots 0 through 47 filled in order.
        /// </summary>
        private static string[] LoadBreakdownTypeItemNames()
        {
            string[] array = new string[48];
            // default(ReportBreakdownType) is the enum value 0, so the loop begins at slot 0.
            ReportBreakdownType reportBreakdownType = default(ReportBreakdownType);

            // Incrementing the enum and comparing its int value fills each slot exactly once; for
            // example, value 5 writes array[5] and then moves on to 6.
            while ((int)reportBreakdownType < 48)
            {
                array[(int)reportBreakdownType] = ReportBreakdown.GetItemNameFromBreakdownType(reportBreakdownType);
                reportBreakdownType++;
            }
            return array;
        }
    }
}
