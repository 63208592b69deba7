/*
 * Builds the breakdown joins that link the items of two report breakdown types, with one factory
 * class per kind of link: group membership, role membership, role, group series, match and person,
 * match and player, field equality via an injury code, and field equality via a match. Each
 * factory keeps the binding fields of both sides and a flag for which side is the "from" side. It
 * says whether it accepts date limits and a condition expression. In CreateJoin it maps the
 * caller's field keys to metadata indexes, or to qualified key strings, and passes them to the
 * matching join object. Factories that reject dates or conditions throw
 * ArgumentOutOfRangeException before building anything. The file ends with a field-equality join
 * that, when built, indexes the "to" items by field value so matching items can be found by
 * lookup.
 */
using DalneTor;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using DalneTor.Utilities;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using System;
using System.Collections.Generic;

namespace FenlaNor.AMS.ReportEngine
{
    public sealed partial class ReportResolver : IReportResolver
    {
        private sealed partial class BreakdownJoinFactoryGroupMembership : BreakdownJoinFactory
        {
            /// <summary>
            /// Chooses one of three join shapes from the field keys of the side opposite the group
            /// field: a plain field-equality join over group fields, a membership join keyed by
            /// person, or one keyed by role membership.
            /// </summary>
            public override IBreakdownJoin CreateJoin(
                StoreLevel storeLevel,
                StoreLevelAccessor fromItemAccessor,
                StoreLevelAccessor toItemAccessor,
                ReportBreakdownType fromType,
                ReportBreakdownType toType,
                bool allFieldsMustMatch,
                string[] fromFieldKeys,
                string[] toFieldKeys,
                DateTime? dateFrom,
                DateTime? dateTo,
                ReportBreakdownConditionParsed conditionExpression)
            {
                // At most one of these flags is set by the key scan below; if none is, the
                // fallback block sets exactly one.
                bool groupFieldKeyExists = false;
                bool personFieldKeyExists = false;
                bool roleMembershipFieldKeyExists = false;

                string[] fieldKeys;
                ReportBreakdownType itemType;
                // Only the keys and type of the non-group side matter here, because the group side
                // is fixed by the factory's own configuration.
                if (_groupFieldIsFrom)
                {
                    fieldKeys = toFieldKeys;
                    itemType = toType;
                }
                else
                {
                    fieldKeys = fromFieldKeys;
                    itemType = fromType;
                }

                // A null key array skips the scan and goes straight to the fallback choice.
                if (fieldKeys != null)
                {
                    for (int i = 0; i < fieldKeys.Length; ++i)
                    {
                        if (!string.IsNullOrEmpty(fieldKeys[i]))
                        {
                            // Each key is tested against group fields first, then person fields,
                            // then role membership fields, and a non-negative result counts as a
                            // hit. The first non-empty key that hits decides the join kind and
                            // ends the scan, so later keys are never looked at. For keys ["",
                            // "k"], the empty key is skipped and "k" alone decides.
                            if (FindDataBindingItemByKey(_groupFields, fieldKeys[i]) >= 0)
                            {
                                groupFieldKeyExists = true;
                                break;
                            }
                            else if (FindDataBindingItemByKey(_personFields, fieldKeys[i]) >= 0)
                            {
                                personFieldKeyExists = true;
                                break;
                            }
                            else if (FindDataBindingItemByKey(_roleMembershipFields, fieldKeys[i]) >= 0)
                            {
                                roleMembershipFieldKeyExists = true;
                                break;
                            }
                        }
                    }
                }
                // With no usable key, the person join is the default. The role membership join is
                // picked only when there are no person fields but at least one role membership
                // field.
                if (!(groupFieldKeyExists || personFieldKeyExists || roleMembershipFieldKeyExists))
                {
                    if ((_personFields.Length == 0) && (_roleMembershipFields.Length != 0))
                    {
                        roleMembershipFieldKeyExists = true;
                    }
                    else
                    {
                        personFieldKeyExists = true;
                    }
                }
                // Group keys send the whole request to the generic field-equality join, using the
                // group-aware field lists from GetFromFields(true)/GetToFields(true) and the
                // caller's original key arrays for both sides.
                if (groupFieldKeyExists)
                {
                    // this item was actually a group
                    return BreakdownJoinFactoryFieldEquals.CreateJoin(
                        storeLevel,
                        fromItemAccessor,
                        toItemAccessor,
                        fromType,
                        toType,
                        allFieldsMustMatch,
                        GetFromFields(true),
                        GetToFields(true),
                        fromFieldKeys,
                        toFieldKeys
                    );
                }
                else if (personFieldKeyExists)
                {
                    // allowNull is false here, so the person join gets an index, or a fallback
                    // key, for every person field position.
                    int[] personFieldMetadataIndexes = GetFieldMetadataIndexes(_personFields, fieldKeys, /* allowNull */ false);
                    string[] personFieldKeys = new string[personFieldMetadataIndexes.Length];
                    for (int i = 0; i < personFieldMetadataIndexes.Length; i = checked(i + 1))
                    {
                        // Each position carries either a metadata index or a key string, never
                        // both. A found index leaves the key null, and a negative index makes the
                        // join look the field up by name.
                        if (personFieldMetadataIndexes[i] >= 0)
                        {
                            personFieldKeys[i] = null;
                        }
                        else
                        {
                            // The fallback key is the item name of the non-group breakdown type, a
                            // dot, and the field key. If that item name were "X" and the key "Y",
                            // the result is "X.Y".
                            personFieldKeys[i] = _breakdownTypeItemNames[(int)itemType] + ".";
                            // Without caller keys, the key of the person field at the same
                            // position is used. Otherwise the caller's key at that position is
                            // used, so the key array has to be at least as long as the index
                            // array.
                            if ((fieldKeys == null) || (fieldKeys.Length == 0))
                            {
                                personFieldKeys[i] += _personFields[i].Key;
                            }
                            else
                            {
                                personFieldKeys[i] += fieldKeys[i];
                            }
                        }
                    }

                    return new BreakdownJoinGroupMembershipByPersonId(
                        storeLevel,
                        fromItemAccessor,
                        toItemAccessor,
                        allFieldsMustMatch,
                        _groupFieldIsFrom,
                        personFieldMetadataIndexes,
                        personFieldKeys,
                        _dateFromFieldIndex,
                        dateFrom,
                        _dateToFieldIndex,
                        dateTo,
                        conditionExpression
                    );
                }
                else
                {
                    // Role membership fields accept null here (allowNull true), and this join gets
                    // neither fallback keys nor the condition expression.
                    int[] roleMembershipFieldMetadataIndexes = GetFieldMetadataIndexes(_roleMembershipFields, fieldKeys, /* allowNull*/ true);
                    return new BreakdownJoinGroupMembershipByRoleMembershipId(
                        storeLevel,
                        fromItemAccessor,
                        toItemAccessor,
                        allFieldsMustMatch,
                        _groupFieldIsFrom,
                        roleMembershipFieldMetadataIndexes,
                        _dateFromFieldIndex,
                        dateFrom,
                        _dateToFieldIndex,
                        dateTo
                    );
                }
            }
        }

        /// <summary>
        /// Joins role-member items to person items. The role member fields sit on the "from" or
        /// "to" side according to _roleMemberFieldIsFrom, and the person fields take the other
        /// side.
        /// </summary>
        private sealed class BreakdownJoinFactoryRoleMemberPerson : BreakdownJoinFactory
        {
            /// <summary>
            /// True when the role member side is the "from" side. It decides which caller keys and
            /// breakdown type are treated as the person side in CreateJoin.
            /// </summary>
            private readonly bool _roleMemberFieldIsFrom;
            private readonly ReportBindingItem[] _personFields;
            private readonly ReportBindingItem[] _roleMemberFields;
            private readonly int _dateFromFieldIndex;
            private readonly int _dateToFieldIndex;

            /// <summary>
            /// Single-field form; wraps each field in a one-element array and hands off to the
            /// array constructor.
            /// </summary>
            public BreakdownJoinFactoryRoleMemberPerson(
                bool roleMemberFieldIsFrom,
                ReportBindingItem personField,
                ReportBindingItem roleMemberField,
                int dateFromFieldIndex,
                int dateToFieldIndex
            )
                : this(
                    roleMemberFieldIsFrom,
                    new ReportBindingItem[] { personField },
                    new ReportBindingItem[] { roleMemberField },
                    dateFromFieldIndex,
                    dateToFieldIndex
                )
            {
            }

            /// <summary>
            /// Keeps the arrays as passed without copying them. FromFields and ToFields return
            /// these same arrays.
            /// </summary>
            public BreakdownJoinFactoryRoleMemberPerson(
                bool roleMemberFieldIsFrom,
                ReportBindingItem[] personFields,
                ReportBindingItem[] roleMemberFields,
                int dateFromFieldIndex,
                int dateToFieldIndex
            )
            {
                _roleMemberFieldIsFrom = roleMemberFieldIsFrom;
                _personFields = personFields;
                _roleMemberFields = roleMemberFields;
                _dateFromFieldIndex = dateFromFieldIndex;
                _dateToFieldIndex = dateToFieldIndex;
            }

            /// <summary>
            /// The two properties always return opposite arrays, so swapping the flag swaps which
            /// side the caller's from/to keys are checked against.
            /// </summary>
            public override ReportBindingItem[] FromFields { get { return _roleMemberFieldIsFrom ? _roleMemberFields : _personFields; } }
            public override ReportBindingItem[] ToFields { get { return _roleMemberFieldIsFrom ? _personFields : _roleMemberFields; } }
            public override bool SupportsDateFromTo { get { return true; } }
            public override bool SupportsConditionExpression { get { return true; } }
            public override bool AllowNull { get { return false; } }

            /// <summary>
            /// Splits the caller's keys into person and role-member halves by direction. It
            /// resolves person fields to metadata indexes or qualified fallback keys, resolves
            /// role-member fields to indexes only, and builds a role membership join that honours
            /// dates and the condition expression.
            /// </summary>
            public override IBreakdownJoin CreateJoin(
                StoreLevel storeLevel,
                StoreLevelAccessor fromItemAccessor,
                StoreLevelAccessor toItemAccessor,
                ReportBreakdownType fromType,
                ReportBreakdownType toType,
                bool allFieldsMustMatch,
                string[] fromFieldKeys,
                string[] toFieldKeys,
                DateTime? dateFrom,
                DateTime? dateTo,
                ReportBreakdownConditionParsed conditionExpression)
            {
                string[] personFieldKeys;
                ReportBreakdownType personType;
                string[] rolememberFieldKeys;

                // The person side is the side opposite the role member field, so with
                // _roleMemberFieldIsFrom true the person keys and type come from the "to"
                // arguments.
                if (_roleMemberFieldIsFrom)
                {
                    personType = toType;
                    personFieldKeys = toFieldKeys;
                    rolememberFieldKeys = fromFieldKeys;
                }
                else
                {
                    personType = fromType;
                    personFieldKeys = fromFieldKeys;
                    rolememberFieldKeys = toFieldKeys;
                }

                // Person fields may not be null (allowNull false), so every person position ends
                // up with either an index or a fallback key.
                int[] personFieldMetadataIndexes = GetFieldMetadataIndexes(_personFields, personFieldKeys, /* allowNull */ false);
                string[] selectedPersonFieldKeys = new string[personFieldMetadataIndexes.Length];
                for (int i = 0; i < personFieldMetadataIndexes.Length; i = checked(i + 1))
                {
                    // As in the group membership factory, a found metadata index leaves the key
                    // null, and a negative index gets a "ItemName.key" string built from the
                    // person breakdown type.
                    if (personFieldMetadataIndexes[i] >= 0)
                    {
                        selectedPersonFieldKeys[i] = null;
                    }
                    else
                    {
                        // The prefix uses the person side's breakdown type, not the role member's,
                        // so the key names a field on the person items.
                        selectedPersonFieldKeys[i] = _breakdownTypeItemNames[(int)personType] + ".";
                        if ((personFieldKeys == null) || (personFieldKeys.Length == 0))
                        {
                            selectedPersonFieldKeys[i] += _personFields[i].Key;
                        }
                        else
                        {
                            selectedPersonFieldKeys[i] += personFieldKeys[i];
                        }
                    }
                }
                // Role member fields are resolved to indexes only; no fallback key strings are
                // built for them.
                int[] rolememberFieldMetadataIndexes = GetFieldMetadataIndexes(_roleMemberFields, rolememberFieldKeys, /* allowNull*/ false);
                return new BreakdownJoinRoleMembershipByPersonId(
                    storeLevel,
                    fromItemAccessor,
                    toItemAccessor,
                    allFieldsMustMatch,
                    _roleMemberFieldIsFrom,
                    personFieldMetadataIndexes,
                    selectedPersonFieldKeys,
                    rolememberFieldMetadataIndexes,
                    _dateFromFieldIndex, dateFrom,
                    _dateToFieldIndex, dateTo,
                    conditionExpression
                );
            }
        }

        /// <summary>
        /// Joins role items to person items. The person fields are stored here, while the role
        /// side's fields come from the base class properties.
        /// </summary>
        private sealed class BreakdownJoinFactoryRolePerson : BreakdownJoinFactory
        {
            private readonly bool _roleFieldIsFrom;
            private readonly ReportBindingItem[] _personFields;
            private readonly int _dateFromFieldIndex;
            private readonly int _dateToFieldIndex;

            public BreakdownJoinFactoryRolePerson(
                bool roleFieldIsFrom,
                ReportBindingItem personField,
                int dateFromFieldIndex,
                int dateToFieldIndex
            )
                : this(
                    roleFieldIsFrom,
                    new ReportBindingItem[] { personField },
                    dateFromFieldIndex,
                    dateToFieldIndex
                )
            {
            }

            public BreakdownJoinFactoryRolePerson(
                bool roleFieldIsFrom,
                ReportBindingItem[] personFields,
                int dateFromFieldIndex,
                int dateToFieldIndex
            )
            {
                _roleFieldIsFrom = roleFieldIsFrom;
                _personFields = personFields;
                _dateFromFieldIndex = dateFromFieldIndex;
                _dateToFieldIndex = dateToFieldIndex;
            }

            /// <summary>
            /// On the role side the base implementation's fields are returned unchanged; only the
            /// person side is replaced by _personFields.
            /// </summary>
            public override ReportBindingItem[] FromFields { get { return _roleFieldIsFrom ? base.FromFields : _personFields; } }

            public override ReportBindingItem[] ToFields { get { return _roleFieldIsFrom ? _personFields : base.ToFields; } }

            public override bool SupportsDateFromTo { get { return true; } }

            public override bool SupportsConditionExpression { get { return true; } }

            public override bool AllowNull { get { return false; } }

            /// <summary>
            /// Resolves the person-side keys to metadata indexes or qualified fallback keys and
            /// builds a role join that honours dates and the condition expression.
            /// </summary>
            public override IBreakdownJoin CreateJoin(
                StoreLevel storeLevel,
                StoreLevelAccessor fromItemAccessor,
                StoreLevelAccessor toItemAccessor,
                ReportBreakdownType fromType,
                ReportBreakdownType toType,
                bool allFieldsMustMatch,
                string[] fromFieldKeys,
                string[] toFieldKeys,
                DateTime? dateFrom,
                DateTime? dateTo,
                ReportBreakdownConditionParsed conditionExpression)
            {
                string[] roleFieldKeys;
                ReportBreakdownType roleType;
                // Despite their names, roleType and roleFieldKeys take the side opposite the role
                // field, which is the side whose fields are _personFields. With _roleFieldIsFrom
                // true they come from the "to" arguments.
                if (_roleFieldIsFrom)
                {
                    roleType = toType;
                    roleFieldKeys = toFieldKeys;
                }
                else
                {
                    roleType = fromType;
                    roleFieldKeys = fromFieldKeys;
                }

                // These indexes are matched against _personFields, which is why the keys from the
                // person side are used.
                int[] personFieldMetadataIndexes = GetFieldMetadataIndexes(_personFields, roleFieldKeys, /* allowNull */ false);
                string[] personFieldKeys = new string[personFieldMetadataIndexes.Length];
                for (int i = 0; i < personFieldMetadataIndexes.Length; i = checked(i + 1))
                {
                    if (personFieldMetadataIndexes[i] >= 0)
                    {
                        personFieldKeys[i] = null;
                    }
                    else
                    {
                        personFieldKeys[i] = _breakdownTypeItemNames[(int)roleType] + ".";
                        if ((roleFieldKeys == null) || (roleFieldKeys.Length == 0))
                        {
                            personFieldKeys[i] += _personFields[i].Key;
                        }
                        else
                        {
                            personFieldKeys[i] += roleFieldKeys[i];
                        }
                    }
                }

                // The role side is not resolved here. The join gets only the direction flag and
                // the person-side indexes and keys.
                return new BreakdownJoinRoleByPersonId(
                    storeLevel,
                    fromItemAccessor,
                    toItemAccessor,
                    allFieldsMustMatch,
                    _roleFieldIsFrom,
                    personFieldMetadataIndexes,
                    personFieldKeys,
                    _dateFromFieldIndex, dateFrom,
                    _dateToFieldIndex, dateTo,
                    conditionExpression
                );
            }
        }

        /// <summary>
        /// Joins group items to series items through one group field and one series id field. It
        /// accepts no dates or condition, and whether nulls are allowed can be set after
        /// construction.
        /// </summary>
        private sealed class BreakdownJoinFactoryGroupSeries : BreakdownJoinFactory
        {
            private readonly bool _groupFieldIsFrom;
            private readonly ReportBindingItem[] _seriesIdFields;
            private readonly ReportBindingItem[] _groupField;
            /// <summary>
            /// Not readonly, so AllowNullOverride can change it after construction. It starts as
            /// false until set.
            /// </summary>
            private bool _allowNull;

            public BreakdownJoinFactoryGroupSeries(bool groupFieldIsFrom, ReportBindingItem groupField, ReportBindingItem seriesIdField)
            {
                _groupFieldIsFrom = groupFieldIsFrom;
                _seriesIdFields = new ReportBindingItem[] { seriesIdField };
                _groupField = new ReportBindingItem[] { groupField };
            }

            /// <summary>
            /// Write-only; the value is read back only through AllowNull.
            /// </summary>
            public bool AllowNullOverride { set { _allowNull = value; } }

            public override ReportBindingItem[] FromFields { get { return _groupFieldIsFrom ? _groupField : _seriesIdFields; } }
            public override ReportBindingItem[] ToFields { get { return _groupFieldIsFrom ? _seriesIdFields : _groupField; } }
            public override bool SupportsDateFromTo { get { return false; } }
            public override bool SupportsConditionExpression { get { return false; } }
            public override bool AllowNull { get { return _allowNull; } }

            /// <summary>
            /// The field keys and breakdown types are ignored. The join is built from the
            /// accessors, the match flag and the direction alone.
            /// </summary>
            public override IBreakdownJoin CreateJoin(
                StoreLevel storeLevel,
                StoreLevelAccessor fromItemAccessor,
                StoreLevelAccessor toItemAccessor,
                ReportBreakdownType fromType,
                ReportBreakdownType toType,
                bool allFieldsMustMatch,
                string[] fromFieldKeys,
                string[] toFieldKeys,
                DateTime? dateFrom,
                DateTime? dateTo,
                ReportBreakdownConditionParsed conditionExpression)
            {
                // Any non-null date or condition throws before a join is built, matching
                // SupportsDateFromTo and SupportsConditionExpression being false.
                if (dateFrom != null)
                {
                    throw new ArgumentOutOfRangeException("dateFrom", "Dates not supported");
                }

                if (dateTo != null)
                {
                    throw new ArgumentOutOfRangeException("dateTo", "Dates not supported");
                }

                if (conditionExpression != null)
                {
                    throw new ArgumentOutOfRangeException("conditionExpression", "Condition expression not supported");
                }

                // No field indexes are passed, so the join has only the two accessors and the
                // direction to work from.
                return new BreakdownJoinGroupSeries(
                    storeLevel,
                    fromItemAccessor,
                    toItemAccessor,
                    allFieldsMustMatch,
                    _groupFieldIsFrom
                );
            }
        }

        /// <summary>
        /// Joins match items to person items through configurable person and match fields. It
        /// accepts no dates or condition.
        /// </summary>
        private sealed class BreakdownJoinFactoryMatchPerson : BreakdownJoinFactory
        {
            private readonly bool _matchFieldIsFrom;
            private readonly ReportBindingItem[] _personFields;
            private readonly ReportBindingItem[] _matchFields;

            public BreakdownJoinFactoryMatchPerson(bool matchFieldIsFrom, ReportBindingItem[] personFields, ReportBindingItem[] matchFields)
            {
                _matchFieldIsFrom = matchFieldIsFrom;
                _personFields = personFields;
                _matchFields = matchFields;
            }

            public override ReportBindingItem[] FromFields { get { return _matchFieldIsFrom ? _matchFields : _personFields; } }
            public override ReportBindingItem[] ToFields { get { return _matchFieldIsFrom ? _personFields : _matchFields; } }
            public override bool SupportsDateFromTo { get { return false; } }
            public override bool SupportsConditionExpression { get { return false; } }
            public override bool AllowNull { get { return false; } }

            public override IBreakdownJoin CreateJoin(
                StoreLevel storeLevel,
                StoreLevelAccessor fromItemAccessor,
                StoreLevelAccessor toItemAccessor,
                ReportBreakdownType fromType,
                ReportBreakdownType toType,
                bool allFieldsMustMatch,
                string[] fromFieldKeys,
                string[] toFieldKeys,
                DateTime? dateFrom,
                DateTime? dateTo,
                ReportBreakdownConditionParsed conditionExpression)
            {
                if (dateFrom != null)
                {
                    throw new ArgumentOutOfRangeException("dateFrom", "Dates not supported");
                }

                if (dateTo != null)
                {
                    throw new ArgumentOutOfRangeException("dateTo", "Dates not supported");
                }

                if (conditionExpression != null)
                {
                    throw new ArgumentOutOfRangeException("conditionExpression", "Condition expression not supported");
                }

                string[] personFieldKeys;
                string[] matchFieldKeys;
                if (_matchFieldIsFrom)
                {
                    personFieldKeys = toFieldKeys;
                    matchFieldKeys = fromFieldKeys;
                }
                else
                {
                    personFieldKeys = fromFieldKeys;
                    matchFieldKeys = toFieldKeys;
                }

                // Person fields accept null here (allowNull true), unlike the role-based
                // factories.
                int[] personFieldIndexes = GetFieldMetadataIndexes(_personFields, personFieldKeys, /*allowNull*/ true);
                // Match indexes stay null unless both key arrays were given. If either side has no
                // keys, the join receives null for the match indexes and only the person indexes.
                int[] matchFieldIndexes = null;
                if (matchFieldKeys != null && personFieldKeys != null)
                {
                    matchFieldIndexes = GetFieldMetadataIndexes(_matchFields, matchFieldKeys, /*allowNull*/ true);
                }

                return new BreakdownJoinMatchPerson(
                    storeLevel,
                    fromItemAccessor,
                    toItemAccessor,
                    allFieldsMustMatch,
                    _matchFieldIsFrom,
                    personFieldIndexes,
                    matchFieldIndexes
                );
            }
        }

        /// <summary>
        /// Joins match items to player items through one match id field and one player field each.
        /// It accepts no dates or condition.
        /// </summary>
        private sealed class BreakdownJoinFactoryMatchPlayer : BreakdownJoinFactory
        {
            private readonly bool _matchFieldIsFrom;
            private readonly ReportBindingItem[] _matchIdFields;
            private readonly ReportBindingItem[] _playerFields;

            public BreakdownJoinFactoryMatchPlayer(bool matchFieldIsFrom, ReportBindingItem matchIdField, ReportBindingItem playerField)
            {
                _matchFieldIsFrom = matchFieldIsFrom;
                _matchIdFields = new ReportBindingItem[] { matchIdField };
                _playerFields = new ReportBindingItem[] { playerField };
            }

            public override ReportBindingItem[] FromFields { get { return _matchFieldIsFrom ? _matchIdFields : _playerFields; } }
            public override ReportBindingItem[] ToFields { get { return _matchFieldIsFrom ? _playerFields : _matchIdFields; } }
            public override bool SupportsDateFromTo { get { return false; } }
            public override bool SupportsConditionExpression { get { return false; } }
            public override bool AllowNull { get { return false; } }

            /// <summary>
            /// Rejects dates and a condition, then builds the join from the accessors and direction
            /// only. The field keys and breakdown types are not read.
            /// </summary>
            public override IBreakdownJoin CreateJoin(
                StoreLevel storeLevel,
                StoreLevelAccessor fromItemAccessor,
                StoreLevelAccessor toItemAccessor,
                ReportBreakdownType fromType,
                ReportBreakdownType toType,
                bool allFieldsMustMatch,
                string[] fromFieldKeys,
                string[] toFieldKeys,
                DateTime? dateFrom,
                DateTime? dateTo,
                ReportBreakdownConditionParsed conditionExpression)
            {
                if (dateFrom != null)
                {
                    throw new ArgumentOutOfRangeException("dateFrom", "Dates not supported");
                }

                if (dateTo != null)
                {
                    throw new ArgumentOutOfRangeException("dateTo", "Dates not supported");
                }

                if (conditionExpression != null)
                {
                    throw new ArgumentOutOfRangeException("conditionExpression", "Condition expression not supported");
                }

                return new BreakdownJoinMatchPlayer(
                    storeLevel,
                    fromItemAccessor,
                    toItemAccessor,
                    allFieldsMustMatch,
                    _matchFieldIsFrom
                );
            }
        }

        /// <summary>
        /// Joins two sides by field equality through an injury code field index. The from/to field
        /// arrays here do not swap with the direction flag; that flag goes only to the join.
        /// </summary>
        private sealed class BreakdownJoinFactoryFieldEqualsViaInjuryCode : BreakdownJoinFactory
        {
            private readonly bool _injuryCodeFieldIsFrom;
            private readonly InjuryCodeFieldIndex _injuryCodeFieldIndex;
            private readonly ReportBindingItem[] _fromFields;
            private readonly ReportBindingItem[] _toFields;

            public BreakdownJoinFactoryFieldEqualsViaInjuryCode(
                bool injuryCodeFieldIsFrom,
                InjuryCodeFieldIndex injuryCodeFieldIndex,
                ReportBindingItem fromField,
                ReportBindingItem toField
            )
            {
                _injuryCodeFieldIsFrom = injuryCodeFieldIsFrom;
                _injuryCodeFieldIndex = injuryCodeFieldIndex;
                _fromFields = new ReportBindingItem[] { fromField };
                _toFields = new ReportBindingItem[] { toField };
            }

            /// <summary>
            /// Always returns the constructor's "from" field, whatever _injuryCodeFieldIsFrom is;
            /// the same holds for ToFields with the "to" field.
            /// </summary>
            public override ReportBindingItem[] FromFields { get { return _fromFields; } }
            public override ReportBindingItem[] ToFields { get { return _toFields; } }
            public override bool SupportsDateFromTo { get { return false; } }
            public override bool SupportsConditionExpression { get { return false; } }
            public override bool AllowNull { get { return false; } }

            public override IBreakdownJoin CreateJoin(
                StoreLevel storeLevel,
                StoreLevelAccessor fromItemAccessor,
                StoreLevelAccessor toItemAccessor,
                ReportBreakdownType fromType,
                ReportBreakdownType toType,
                bool allFieldsMustMatch,
                string[] fromFieldKeys,
                string[] toFieldKeys,
                DateTime? dateFrom,
                DateTime? dateTo,
                ReportBreakdownConditionParsed conditionExpression)
            {
                if (dateFrom != null)
                {
                    throw new ArgumentOutOfRangeException("dateFrom", "Dates not supported");
                }

                if (dateTo != null)
                {
                    throw new ArgumentOutOfRangeException("dateTo", "Dates not supported");
                }

                if (conditionExpression != null)
                {
                    throw new ArgumentOutOfRangeException("conditionExpression", "Condition expression not supported");
                }

                // Both sides accept null (allowNull true). Each field array holds exactly one
                // field, and only element 0 of each index array is passed on.
                int[] fromFieldIndexes = GetFieldMetadataIndexes(_fromFields, fromFieldKeys, /* allowNull */ true);
                int[] toFieldIndexes = GetFieldMetadataIndexes(_toFields, toFieldKeys, /* allowNull */ true);

                // The join gets one metadata index per side plus the injury code field index and
                // the direction flag.
                return new BreakdownJoinFieldEqualsViaInjuryCode(
                    storeLevel,
                    fromItemAccessor,
                    toItemAccessor,
                    _injuryCodeFieldIsFrom,
                    _injuryCodeFieldIndex,
                    fromFieldIndexes[0],
                    toFieldIndexes[0]
                );
            }
        }

        /// <summary>
        /// Joins two sides by field equality where one side may add fields that belong to a match.
        /// One side always has a single entity field and no match fields; the other has entity
        /// fields plus match fields.
        /// </summary>
        private sealed class BreakdownJoinFactoryFieldEqualsViaMatch : BreakdownJoinFactory
        {
            private readonly MatchFieldIndex _matchFieldIndex;
            private readonly ReportBindingItem[] _fromEntityFields;
            private readonly ReportBindingItem[] _fromMatchFields;
            private readonly ReportBindingItem[] _toEntityFields;
            private readonly ReportBindingItem[] _toMatchFields;

            /// <summary>
            /// Here the "from" side has a single entity field and no match fields
            /// (ReportBindingItem.None), and the "to" side carries both entity and match fields.
            /// </summary>
            public BreakdownJoinFactoryFieldEqualsViaMatch(
                MatchFieldIndex matchFieldIndex,
                ReportBindingItem fromEntityField,
                ReportBindingItem[] toEntityFields,
                ReportBindingItem[] toMatchFields
            )
            {
                _matchFieldIndex = matchFieldIndex;
                _fromEntityFields = new ReportBindingItem[] { fromEntityField };
                _fromMatchFields = ReportBindingItem.None;
                _toEntityFields = toEntityFields;
                _toMatchFields = toMatchFields;
            }

            /// <summary>
            /// The mirror of the other constructor: the "from" side carries entity and match
            /// fields, and the "to" side is a single entity field with ReportBindingItem.None for
            /// match fields.
            /// </summary>
            public BreakdownJoinFactoryFieldEqualsViaMatch(
                MatchFieldIndex matchFieldIndex,
                ReportBindingItem[] fromEntityFields,
                ReportBindingItem[] fromMatchFields,
                ReportBindingItem toEntityField
            )
            {
                _matchFieldIndex = matchFieldIndex;
                _fromEntityFields = fromEntityFields;
                _fromMatchFields = fromMatchFields;
                _toEntityFields = new ReportBindingItem[] { toEntityField };
                _toMatchFields = ReportBindingItem.None;
            }

            /// <summary>
            /// Builds a new array on every read, with entity fields first and match fields after.
            /// The position of a field in this array therefore shows which group it came from,
            /// which GetFieldDetails relies on.
            /// </summary>
            public override ReportBindingItem[] FromFields
            {
                get
                {
                    // With 1 entity field and 2 match fields the result has length 3, with the
                    // entity field at 0 and match fields at 1 and 2. The checked addition throws
                    // on overflow instead of wrapping.
                    ReportBindingItem[] combinedFields = new ReportBindingItem[checked(_fromEntityFields.Length + _fromMatchFields.Length)];
                    Array.Copy(_fromEntityFields, 0, combinedFields, 0, _fromEntityFields.Length);
                    Array.Copy(_fromMatchFields, 0, combinedFields, _fromEntityFields.Length, _fromMatchFields.Length);
                    return combinedFields;
                }
            }

            public override ReportBindingItem[] ToFields
            {
                get
                {
                    ReportBindingItem[] combinedFields = new ReportBindingItem[checked(_toEntityFields.Length + _toMatchFields.Length)];
                    Array.Copy(_toEntityFields, 0, combinedFields, 0, _toEntityFields.Length);
                    Array.Copy(_toMatchFields, 0, combinedFields, _toEntityFields.Length, _toMatchFields.Length);
                    return combinedFields;
                }
            }

            public override bool SupportsDateFromTo { get { return false; } }
            public override bool SupportsConditionExpression { get { return false; } }
            public override bool AllowNull { get { return false; } }

            public override IBreakdownJoin CreateJoin(
                StoreLevel storeLevel,
                StoreLevelAccessor fromItemAccessor,
                StoreLevelAccessor toItemAccessor,
                ReportBreakdownType fromType,
                ReportBreakdownType toType,
                bool allFieldsMustMatch,
                string[] fromFieldKeys,
                string[] toFieldKeys,
                DateTime? dateFrom,
                DateTime? dateTo,
                ReportBreakdownConditionParsed conditionExpression)
            {
                if (dateFrom != null)
                {
                    throw new ArgumentOutOfRangeException("dateFrom", "Dates not supported");
                }

                if (dateTo != null)
                {
                    throw new ArgumentOutOfRangeException("dateTo", "Dates not supported");
                }

                if (conditionExpression != null)
                {
                    throw new ArgumentOutOfRangeException("conditionExpression", "Condition expression not supported");
                }

                // With no match fields on either side, this is a plain equality join over the
                // entity fields, so it is handed to the generic field-equality factory.
                if ((_fromMatchFields.Length == 0) && (_toMatchFields.Length == 0))
                {
                    return BreakdownJoinFactoryFieldEquals.CreateJoin(
                        storeLevel,
                        fromItemAccessor,
                        toItemAccessor,
                        fromType,
                        toType,
                        allFieldsMustMatch,
                        _fromEntityFields,
                        _toEntityFields,
                        fromFieldKeys,
                        toFieldKeys
                    );
                }
                else
                {
                    // unpack fields
                    ReportBindingItem[] fromFields = FromFields;
                    // Positions below this count in fromFields are entity fields and the rest are
                    // match fields, following the order FromFields builds.
                    int fromCombinedFieldsEntityCount = _fromEntityFields.Length;
                    int[] fromEntityFieldIndexes;
                    string[] fromEntityFieldKeysWithoutIndexes;
                    int[] fromMatchFieldIndexes;
                    string[] fromMatchFieldKeysWithoutIndexes;
                    // Splits the "from" keys into entity and match parts. Each part gets its
                    // metadata indexes and its keys without indexes, with keys qualified by the
                    // "from" breakdown type's item name.
                    GetFieldDetails(
                        fromFields,
                        fromCombinedFieldsEntityCount,
                        fromFieldKeys,
                        _breakdownTypeItemNames[(int)fromType],
                        out fromEntityFieldIndexes,
                        out fromEntityFieldKeysWithoutIndexes,
                        out fromMatchFieldIndexes,
                        out fromMatchFieldKeysWithoutIndexes
                    );

                    // ToFields also returns a fresh array, laid out the same way: entity fields
                    // first, then match fields.
                    ReportBindingItem[] toFields = ToFields;
                    int toCombinedFieldsEntityCount = _toEntityFields.Length;
                    int[] toEntityFieldIndexes;
                    string[] toEntityFieldKeysWithoutIndexes;
                    int[] toMatchFieldIndexes;
                    string[] toMatchFieldKeysWithoutIndexes;
                    GetFieldDetails(
                        toFields,
                        toCombinedFieldsEntityCount,
                        toFieldKeys,
                        _breakdownTypeItemNames[(int)toType],
                        out toEntityFieldIndexes,
                        out toEntityFieldKeysWithoutIndexes,
                        out toMatchFieldIndexes,
                        out toMatchFieldKeysWithoutIndexes
                    );

                    // The match-aware join gets the entity and match parts of both sides
                    // separately, along with the match field index that links them.
                    return new BreakdownJoinFieldEqualsViaMatch(
                        storeLevel,
                        fromItemAccessor,
                        toItemAccessor,
                        _matchFieldIndex,
                        allFieldsMustMatch,
                        fromEntityFieldIndexes,
                        fromEntityFieldKeysWithoutIndexes,
                        fromMatchFieldIndexes,
                        fromMatchFieldKeysWithoutIndexes,
                        toEntityFieldIndexes,
                        toEntityFieldKeysWithoutIndexes,
                        toMatchFieldIndexes,
                        toMatchFieldKeysWithoutIndexes
                    );
                }
            }

            /// <summary>
            /// Resolves keys against the combined entity-then-match field array and splits the
            /// results into entity and match groups, keeping the keys' order within each group.
            /// </summary>
            private static void GetFieldDetails(
                ReportBindingItem[] combinedFields,
                int combinedFieldsEntityCount,
                string[] fieldKeys,
                string itemName,
                out int[] entityFieldIndexes,
                out string[] entityFieldKeysWithoutIndexes,
                out int[] matchFieldIndexes,
                out string[] matchFieldKeysWithoutIndexes)
            {
                // These are positions within combinedFields, not metadata indexes, so they can be
                // compared with combinedFieldsEntityCount below.
                int[] fieldIndexes = GetFieldIndexes(combinedFields, fieldKeys);
                // Positions are turned into metadata indexes with allowNull false. Each result
                // lines up with fieldIndexes at the same position.
                int[] fieldMetadataIndexes = GetFieldMetadataIndexes(combinedFields, fieldIndexes, /* allowNull */ false);
                bool anyIndexesMissing;
                // Produces one key string per position, aligned with the metadata indexes, for the
                // join to use where an index is not enough. The missing-index flag is not read
                // afterwards.
                string[] fieldKeysWithoutIndexes = BreakdownJoinFactoryFieldEquals.GetFieldKeysWithoutIndexes(
                    itemName,
                    combinedFields,
                    fieldKeys,
                    fieldMetadataIndexes,
                    out anyIndexesMissing
                );

                // Both groups are sized for the worst case, where every key falls in one group,
                // and trimmed once the loop has counted them.
                entityFieldIndexes = new int[fieldIndexes.Length];
                entityFieldKeysWithoutIndexes = new string[fieldIndexes.Length];
                int findex = 0;

                matchFieldIndexes = new int[fieldIndexes.Length];
                matchFieldKeysWithoutIndexes = new string[fieldIndexes.Length];
                int mfindex = 0;

                for (int index = 0; index < fieldIndexes.Length; index = checked(index + 1))
                {
                    // A position at or past the entity count is a match field. With an entity
                    // count of 1 and positions [0, 2, 1], position 0 goes to the entity group, and
                    // positions 2 then 1 go to the match group in that order.
                    if (fieldIndexes[index] >= combinedFieldsEntityCount)
                    {
                        matchFieldIndexes[mfindex] = fieldMetadataIndexes[index];
                        matchFieldKeysWithoutIndexes[mfindex] = fieldKeysWithoutIndexes[index];
                        mfindex = checked(mfindex + 1);
                    }
                    else
                    {
                        entityFieldIndexes[findex] = fieldMetadataIndexes[index];
                        entityFieldKeysWithoutIndexes[findex] = fieldKeysWithoutIndexes[index];
                        findex = checked(findex + 1);
                    }
                }

                // Trimming makes each array's length equal the number of keys that fell in its
                // group. A group with no keys comes back empty, not null.
                Array.Resize(ref entityFieldIndexes, findex);
                Array.Resize(ref entityFieldKeysWithoutIndexes, findex);
                Array.Resize(ref matchFieldIndexes, mfindex);
                Array.Resize(ref matchFieldKeysWithoutIndexes, mfindex);
            }
        }

        private sealed partial class BreakdownJoinFieldEqualsByFieldIndexes : IBreakdownJoin
        {
            /// <summary>
            /// Field-equality join over explicit field indexes. When built, it indexes the "to"
            /// items by field value into the one dictionary that matches the field type.
            /// </summary>
            private readonly StoreLevelAccessor _fromItemAccessor;
            private readonly StoreLevelAccessor _toItemAccessor;
            private readonly bool _allFieldsMustMatch;
            private readonly int[] _fromFieldIndexes;
            private readonly int[] _toFieldIndexes;
            private readonly FieldType _fieldType;
            /// <summary>
            /// Exactly one of these three dictionaries is filled, picked by _fieldType in the
            /// constructor; the other two stay null.
            /// </summary>
            private readonly Dictionary<int, ISet<int>> _int32ValueToMatchingItemIndexes;
            private readonly Dictionary<DateTime, ISet<int>> _dateTimeValueToMatchingItemIndexes;
            private readonly Dictionary<string, ISet<int>> _stringValueToMatchingItemIndexes;

            /// <summary>
            /// Does its setup work in the constructor: the "to" side is scanned once here, so later
            /// matching can use dictionary lookups instead of scans.
            /// </summary>
            public BreakdownJoinFieldEqualsByFieldIndexes(
                StoreLevelAccessor fromItemAccessor,
                StoreLevelAccessor toItemAccessor,
                bool allFieldsMustMatch,
                int[] fromFieldIndexes,
                int[] toFieldIndexes,
                FieldType fieldType
            )
            {
                _fromItemAccessor = fromItemAccessor;
                _toItemAccessor = toItemAccessor;
                _allFieldsMustMatch = allFieldsMustMatch;
                _fromFieldIndexes = fromFieldIndexes;
                _toFieldIndexes = toFieldIndexes;
                _fieldType = fieldType;

                // Int32 and DateTime go through the non-nullable builder and String through the
                // nullable one. Any other field type throws, so a built instance always has one
                // lookup ready.
                switch (fieldType)
                {
                    case FieldType.Int32:
                        _int32ValueToMatchingItemIndexes = PrepareValueToMatchingChildIndexes<int>(GetInt32FromRecordData);
                        break;
                    case FieldType.DateTime:
                        _dateTimeValueToMatchingItemIndexes = PrepareValueToMatchingChildIndexes<DateTime>(GetDateTimeFromRecordData);
                        break;
                    case FieldType.String:
                        // Strings are the only type that uses the nullable-value builder.
                        _stringValueToMatchingItemIndexes = PrepareNullableValueToMatchingChildIndexes<string>(GetStringFromRecordData);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("fieldType", "Unexpected field type = " + fieldType.ToString());
                }
            }

            /// <summary>
            /// Inverts the per-item values of the "to" side into a map from each value to the set
            /// of item indexes that hold it. If item 0 has values {"a","b"} and item 1 has {"a"},
            /// the map becomes "a" to {0,1} and "b" to {0}.
            /// </summary>
            private Dictionary<T, ISet<int>> PrepareNullableValueToMatchingChildIndexes<T>(Func<RecordData, int, T> getValueFromRecordData)
            {
                // One set of values per "to" item, with the array position used as the item index.
                // Because each entry is a set, a value repeated within one item is counted once.
                HashSet<T>[] allToFieldValues = GetAllNullableItemValues(_toItemAccessor, _toFieldIndexes, getValueFromRecordData);
                Dictionary<T, ISet<int>> valueToItemToIndexes = new Dictionary<T, ISet<int>>();
                // An item with an empty value set adds nothing, so it can never be found by value.
                for (int itemIndex = 0; itemIndex < allToFieldValues.Length; itemIndex = checked(itemIndex + 1))
                {
                    foreach (T value in allToFieldValues[itemIndex])
                    {
                        ISet<int> itemIndexes;
                        // A value's index set is created the first time the value is seen, and
                        // later items with the same value are added to it. HashSet ignores a
                        // repeated item index.
                        if (!valueToItemToIndexes.TryGetValue(value, out itemIndexes))
                        {
                            itemIndexes = new HashSet<int>();
                            valueToItemToIndexes.Add(value, itemIndexes);
                        }
                        itemIndexes.Add(itemIndex);
                    }
                }
                // The value keys are compared with the default comparer for T, which is ordinal
                // and case-sensitive for strings.
                return valueToItemToIndexes;
            }
        }
    }
}
