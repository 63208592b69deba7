/*
 * Holds typed configuration parameters and works out which value applies for a given region and
 * role. Each Parameter takes its integer key and its name from an enum member, and its value type
 * from the constructor overload used. ParameterStore indexes the parameters by key and groups the
 * site-specific rows by parameter id. A lookup walks the region's ancestor list in order,
 * preferring a row for the exact role over a role-independent row. If no row matches, the lookup
 * returns the parameter's default value.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Immutable description of one parameter; the key, name and type all come from the enum member
    /// and the overload chosen.
    /// </summary>
    public sealed class Parameter
    {
        private readonly int _key;
        private readonly string _name;
        private readonly object _defaultValue;
        private readonly ParameterType _type;

        internal Parameter(Enum key, int defaultValue)
            : this(key, defaultValue, ParameterType.Int32)
        {
        }
        internal Parameter(Enum key, string defaultValue)
            : this(key, defaultValue, ParameterType.String)
        {
        }
        internal Parameter(Enum key, double defaultValue)
            : this(key, defaultValue, ParameterType.Double)
        {
        }
        internal Parameter(Enum key, bool defaultValue)
            : this(key, defaultValue, ParameterType.Boolean)
        {
        }
        internal Parameter(Enum key, DateTime defaultValue)
            : this(key, defaultValue, ParameterType.DateTime)
        {
        }
        private Parameter(Enum key, object defaultValue, ParameterType type)
        {
            // Convert.ToInt32 turns the enum member into its underlying number, so two members of
            // different enums with the same number map to the same key.
            _key = Convert.ToInt32(key);
            _name = key.ToString();
            _defaultValue = defaultValue;
            _type = type;
        }

        public int Key { get { return _key; } }
        public string Name { get { return _name; } }
        public object DefaultValue { get { return _defaultValue; } }
        public ParameterType Type { get { return _type; } }
    }
    internal sealed class ParameterStore
    {
        private readonly Dictionary<int, Parameter> _params;
        private readonly Dictionary<int, List<SiteParams>> _paramToParams;
        /// <summary>
        /// Each array lists the regions to search, in priority order; only the regions listed are
        /// searched, so a region's own rows are consulted only if its id appears in its array.
        /// </summary>
        private readonly Dictionary<int, int[]> _regionAncestors;

        public ParameterStore(ICollection<Parameter> parameters, ICollection<SiteParams> siteParams, Dictionary<int, int[]> regionAncestors)
        {
            // params
            _params = new Dictionary<int, Parameter>(parameters.Count);
            foreach (var param in parameters)
            {
                // Dictionary.Add throws ArgumentException when two parameters share a key.
                _params.Add(param.Key, param);
            }

            // paramToParams
            _paramToParams = new Dictionary<int, List<SiteParams>>(parameters.Count);
            foreach (var siteParam in siteParams)
            {
                List<SiteParams> siteParamList;
                // Rows are grouped by ParamId; rows whose ParamId has no matching parameter are
                // stored but never read, because every lookup first indexes _params.
                if (!_paramToParams.TryGetValue(siteParam.ParamId, out siteParamList))
                {
                    siteParamList = new List<SiteParams>();
                    _paramToParams.Add(siteParam.ParamId, siteParamList);
                }
                siteParamList.Add(siteParam);
            }

            // regionAncestors
            _regionAncestors = regionAncestors;
        }

        public Int32 GetInt32Value(int key, int regionId, int roleId)
        {
            // The cast unboxes, so it throws InvalidCastException when the parameter was declared
            // with another type.
            return (Int32)GetValueOrDefault(key, regionId, roleId);
        }
        public String GetStringValue(int key, int regionId, int roleId)
        {
            return (String)GetValueOrDefault(key, regionId, roleId);
        }
        public Double GetDoubleValue(int key, int regionId, int roleId)
        {
            return (Double)GetValueOrDefault(key, regionId, roleId);
        }
        public Boolean GetBooleanValue(int key, int regionId, int roleId)
        {
            return (Boolean)GetValueOrDefault(key, regionId, roleId);
        }
        public DateTime GetDateTimeValue(int key, int regionId, int roleId)
        {
            return (DateTime)GetValueOrDefault(key, regionId, roleId);
        }

        private object GetValueOrDefault(int key, int regionId, int roleId)
        {
            // The indexer throws KeyNotFoundException for a key that was never registered.
            Parameter param = _params[key];
            List<SiteParams> siteParamList;
            if (_paramToParams.TryGetValue(key, out siteParamList))
            {
                SiteParams siteParam = GetBestOption(key, regionId, roleId, siteParamList);
                if (siteParam != null)
                {
                    // The declared type decides which typed column of the row is returned; any
                    // other type falls through to the default.
                    switch (param.Type)
                    {
                        case ParameterType.Int32:
                            return siteParam.IntegerValue;
                        case ParameterType.String:
                            return siteParam.StringValue;
                        case ParameterType.Double:
                            return siteParam.FloatValue;
                        case ParameterType.Boolean:
                            return siteParam.BooleanValue;
                        case ParameterType.DateTime:
                            return siteParam.DateTimeValue;
                    }
                }
            }
            return param.DefaultValue;
        }
        private SiteParams GetBestOption(int key, int regionId, int roleId, IEnumerable<SiteParams> options)
        {
            int[] ancestors;
            // A region missing from the ancestor map matches nothing, so the default applies.
            if (_regionAncestors.TryGetValue(regionId, out ancestors))
            {
                // Example: ancestors [7, 3, 1] and role 5, where region 7 only has a role-2 row
                // and region 3 has a role -1 row. Region 7 yields nothing, region 3 returns its -1
                // row, and region 1 is never checked.
                foreach (int rId in ancestors)
                {
                    SiteParams siteParam = null;
                    foreach (var candidate in options)
                    {
                        if (candidate.RegionId == rId)
                        {
                            // An exact role match wins at once; a caller role of -1 is never
                            // treated as an exact match, so it only picks up -1 rows.
                            if (candidate.RoleId == roleId && roleId != -1)
                            {
                                return candidate;
                            }
                            if (candidate.RoleId == -1)
                            {
                                // If a region has several -1 rows, the last one in the list is
                                // kept.
                                siteParam = candidate;
                            }
                        }
                    }
                    if (siteParam != null)
                    {
                        return siteParam;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Lets callers check whether a key is registered without the exception thrown by the typed
        /// getters.
        /// </summary>
        internal bool TryGetParameter(int key, out Parameter parameter)
        {
            return _params.TryGetValue(key, out parameter);
        }
    }
}
