namespace FenlaNor.AMS.ReportEngine
{
    using FenlaNor.AMS.Expressions;
    using FenlaNor.AMS.Metadata;
    using FenlaNor.AMS.Reporting;
    using DalneTor.GameAnalysis.EventRef;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Contains information about the environment with which a report is being executed.
    /// </summary>
    public sealed class ReportEnvironment
    {
        private readonly DateTime _dateFrom;
        private readonly DateTime _dateTo;
        private readonly DateTime _dateNow;
        private readonly Person _currentPerson;
        private readonly Role _currentPersonRole;
        private readonly Region _currentPersonRegion;
        private readonly int[] _groupMembershipRoleIds;
        private readonly SiteParametersContext _siteParameters;
        private readonly Sport _sport;
        private readonly int[] _groupIds;
        private readonly int[] _personIds;
        private readonly ReportCustomFilter[] _filters;
        private readonly bool _isExporting;
        private readonly OfflineApplicationType _offlineApplicationType;
        private readonly bool _currentGroupMembersOnly;
        private readonly bool _includeSubGroupMembers;
        private readonly bool _includeSubGroups;
        private readonly string _groupSelectionTextUnexpanded;
        private readonly IExpressionFunctions _externalFunctions;
        private readonly Func<int, IEventRefLevel> _findEventRefLevel;
        private readonly AssessmentDefaultShowMode _showMode;
        private readonly Dictionary<int, bool> _currentPersonBooleanPreferenceValues;
        private readonly Dictionary<string, ReportExpression> _environmentData;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportEnvironment"/> class.
        /// </summary>
        /// <param name="dateFrom">The start date for which to execute the report.</param>
        /// <param name="dateTo">The end date for which to execute the report (inclusive).</param>
        /// <param name="dateNow">The current system date at the site (in the site's timezone).</param>
        /// <param name="currentPerson">The current person who will see the report.</param>
        /// <param name="role">The current role of the person who will see the report.</param>
        /// <param name="region">The current region of the person who will see the report.</param>
        /// <param name="groupMembershipRoleIds">The set of role ids ("playing", "coaching", etc.) to incorporate in group membership.</param>
        /// <param name="siteParameters">The parameters for the site set by an administrator.</param>
        /// <param name="sport">The current sport (relevant only for multi-sports sites).</param>
        /// <param name="groupIds">Extra pivots (relevant only for comparisons) specifying groups to compare.</param>
        /// <param name="personIds">Extra pivots (relevant only for comparisons) specifying persons to compare.</param>
        /// <param name="filters">The set of filters (in addition to any present in the report definition).</param>
        /// <param name="isExporting">true if we are generating the report for export (to Excel, say), or else false.</param>
        /// <param name="currentGroupMembersOnly">true to include only group members who were members at the time of a data item,
        /// or false to include any person who was a member at any time in the date range.</param>
        /// <param name="includeSubGroupMembers">true to include members from subgroups.</param>
        /// <param name="includeSubGroups">true to include subgroups as well as group members.</param>
        /// <param name="groupSelectionTextUnexpanded">Text that represents the conditions used to identify which
        /// person or persons are included in reports. Useful for composite group Selection.</param>
        /// <param name="externalFunctions">A set of external functions available to expressions.</param>
        /// <param name="findEventRefLevel">A function that can be used to return a level object by level id.</param>
        /// <param name="offlineApplicationType">The type of offline application to be used in any pivots
        /// that also include offline data.</param>
        /// <param name="showMode">How inconclusive results should be shown in reports.</param>
        /// <param name="currentPersonBooleanPreferenceValues">Values of flags set for the current person.</param>
        /// <param name="environmentData">Expressions representing additional Environment for the report.</param>
        public ReportEnvironment(
            DateTime dateFrom,
            DateTime dateTo,
            DateTime dateNow,
            Person currentPerson,
            Role role,
            Region region,
            int[] groupMembershipRoleIds,
            SiteParametersContext siteParameters,
            Sport sport,
            int[] groupIds,
            int[] personIds,
            ReportCustomFilter[] filters,
            bool isExporting,
            bool currentGroupMembersOnly,
            bool includeSubGroupMembers,
            bool includeSubGroups,
            string groupSelectionTextUnexpanded,
            IExpressionFunctions externalFunctions,
            Func<int, IEventRefLevel> findEventRefLevel,
            OfflineApplicationType offlineApplicationType,
            AssessmentDefaultShowMode showMode,
            Dictionary<int, bool> currentPersonBooleanPreferenceValues,
            Dictionary<string, ReportExpression> environmentData)
        {
            // The constructor stores every argument as given, with no null checks and no copying,
            // so arrays and dictionaries stay shared with the caller and later changes to them
            // show through the getters.
            _environmentData = environmentData;
            _showMode = showMode;
            _offlineApplicationType = offlineApplicationType;
            // Nothing checks that dateFrom is on or before dateTo; the end date is documented as
            // inclusive, so a one-day report has dateFrom equal to dateTo.
            _dateFrom = dateFrom;
            _dateTo = dateTo;
            _dateNow = dateNow;
            _currentPerson = currentPerson;
            _currentPersonRole = role;
            _currentPersonRegion = region;
            // The role id array is kept by reference, so a caller that changes it after
            // construction changes the membership rules this environment reports.
            _groupMembershipRoleIds = groupMembershipRoleIds;
            _siteParameters = siteParameters;
            _sport = sport;
            // Per the GroupIds documentation, values here are not all group ids: a positive value
            // names a group, zero means members only, and a negative value carries a role id.
            _groupIds = groupIds;
            _personIds = personIds;
            // These filters apply on top of any filters in the report definition; an empty or null
            // array adds none of its own here.
            _filters = filters;
            _isExporting = isExporting;
            // This flag chooses between membership as at the end of the date range and membership
            // at any time within it, so it changes who appears in a report.
            _currentGroupMembersOnly = currentGroupMembersOnly;
            _includeSubGroupMembers = includeSubGroupMembers;
            _includeSubGroups = includeSubGroups;
            _groupSelectionTextUnexpanded = groupSelectionTextUnexpanded;
            _externalFunctions = externalFunctions;
            _findEventRefLevel = findEventRefLevel;
            // This dictionary is only read when the report asks for flag filtering, so it may be
            // left empty for reports that do not.
            _currentPersonBooleanPreferenceValues = currentPersonBooleanPreferenceValues;
        }

        /// <summary>
        /// Gets the set of additional environment data expressions.
        /// </summary>
        public Dictionary<string, ReportExpression> EnvironmentData
        {
            get
            {
                // The same dictionary instance is returned on every call, so callers that add
                // entries change the environment for every later reader.
                return _environmentData;
            }
        }

        /// <summary>
        /// Gets a value indicating how inconclusive results should be shown in reports.
        /// </summary>
        public AssessmentDefaultShowMode ShowMode
        {
            get
            {
                return _showMode;
            }
        }

        /// <summary>
        /// Gets the start date for which to execute the report.
        /// </summary>
        public DateTime DateFrom
        {
            get
            {
                return _dateFrom;
            }
        }

        /// <summary>
        /// Gets the end date for which to execute the report (inclusive).
        /// </summary>
        public DateTime DateTo
        {
            get
            {
                return _dateTo;
            }
        }

        /// <summary>
        /// Gets a value indicating whether we are generating the report for export (to Excel, say).
        /// </summary>
        public bool IsExporting
        {
            get
            {
                return _isExporting;
            }
        }

        /// <summary>
        /// Gets the type of offline application to be used in any pivots that also include offline data.
        /// </summary>
        public OfflineApplicationType OfflineApplicationType
        {
            get
            {
                return _offlineApplicationType;
            }
        }

        /// <summary>
        /// Gets the current role of the person who will see the report.
        /// </summary>
        public Role CurrentPersonRole
        {
            get
            {
                return _currentPersonRole;
            }
        }

        /// <summary>
        /// Gets the current region of the person who will see the report.
        /// </summary>
        public Region CurrentPersonRegion
        {
            get
            {
                return _currentPersonRegion;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to include only group members who were members "currently" - that is, as at the
        /// end of the date range of the report - or, if <see cref="CurrentGroupMembersOnly"/> is false, any person who was a
        /// member at any time in the date range.
        /// </summary>
        public bool CurrentGroupMembersOnly
        {
            get
            {
                return _currentGroupMembersOnly;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to include members of subgroups when selecting by group.
        /// </summary>
        public bool IncludeSubGroupMembers
        {
            get
            {
                return _includeSubGroupMembers;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to include subgroups as well as members.
        /// </summary>
        public bool IncludeSubGroups
        {
            get
            {
                return _includeSubGroups;
            }
        }

        /// <summary>
        /// Gets the text that represents the conditions used to identify which
        /// persons are included in reports. Useful for composite group Selection.
        /// </summary>
        public string GroupSelectionTextUnexpanded
        {
            get
            {
                return _groupSelectionTextUnexpanded;
            }
        }

        /// <summary>
        /// Gets the time (in the site's current time zone) at which the report is generated.
        /// </summary>
        public DateTime DateNow
        {
            get
            {
                return _dateNow;
            }
        }

        /// <summary>
        /// Gets the current person who will see the report.
        /// </summary>
        public Person CurrentPerson
        {
            get
            {
                return _currentPerson;
            }
        }

        /// <summary>
        /// Gets the set of role ids ("playing", "coaching", etc.) to incorporate in group membership.
        /// </summary>
        public int[] GroupMembershipRoleIds
        {
            get
            {
                // The array is handed out directly, so callers can change its contents and thereby
                // this environment.
                return _groupMembershipRoleIds;
            }
        }

        /// <summary>
        /// Gets the parameters for the site set by an administrator.
        /// </summary>
        public SiteParametersContext SiteParameters
        {
            get
            {
                return _siteParameters;
            }
        }

        /// <summary>
        /// Gets the current sport (relevant only for multi-sports sites).
        /// </summary>
        public Sport Sport
        {
            get
            {
                return _sport;
            }
        }

        /// <summary>
        /// Gets the set of extra pivot group ids (relevant only for comparisons).
        /// Values can be positive (specific group), 0 (members only), or negative (specific role id).
        /// </summary>
        public int[] GroupIds
        {
            get
            {
                // Callers must read the sign of each value: positive is a group, zero is members
                // only, negative is a role id.
                return _groupIds;
            }
        }

        /// <summary>
        /// Gets the set of extra pivot person ids (relevant only for comparisons).
        /// </summary>
        public int[] PersonIds
        {
            get
            {
                return _personIds;
            }
        }

        /// <summary>
        /// Gets the set of filters (in addition to any present in the report definition).
        /// </summary>
        public ReportCustomFilter[] Filters
        {
            get
            {
                return _filters;
            }
        }

        /// <summary>
        /// Gets the set of external functions available to expressions.
        /// </summary>
        public IExpressionFunctions ExternalFunctions
        {
            get
            {
                return _externalFunctions;
            }
        }

        /// <summary>
        /// Gets the function that can be used to look up <see cref="IEventRefLevel"/> objects (e.g. levels in a hierachy).
        /// </summary>
        public Func<int, IEventRefLevel> FindEventRefLevel
        {
            get
            {
                return _findEventRefLevel;
            }
        }

        /// <summary>
        /// Gets a dictionary of flags that have been set to either true or false for the current person.
        /// This dictionary is not used unless flag filtering is specified in the report.
        /// </summary>
        public Dictionary<int, bool> CurrentPersonBooleanPreferenceValues
        {
            get
            {
                return _currentPersonBooleanPreferenceValues;
            }
        }
    }
}
