/*
 * Holds the lookup data that metadata form controls read, as a set of integer-keyed maps that
 * callers fill and read through properties; each property hands back the live dictionary, so any
 * change a caller makes is seen by every other reader. The one computed view,
 * ConsultationGroupDictionaryBySearchDate, joins three maps keyed by consultation group member id
 * (member to group, member to start date, member to end date) with the group description map. It
 * uses them to list the groups that are active on a date, each labelled with a span built by
 * FormatDateRange. The member maps must be filled before that method is called, because the class
 * never fills them itself. PersonDictionaryItem pairs a Person with a fixed flag recording current
 * group membership.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DalneTor.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.Layouts
{
    /// <summary>
    /// A set of dictionaries used to provide supporting data for Lookup controls in metadata forms.
    /// </summary>
    public sealed class EntityDictionary
    {
        /// <summary>
        /// [CodeTypeId] -> [CodeTypeDictionaryItem]
        /// </summary>
        private readonly Dictionary<Int32, CodeTypeDictionaryItem> _codeTypeDictionary = new Dictionary<int, CodeTypeDictionaryItem>();

        /// <summary>
        /// [CodedValueId] -> [DescriptionIdDictionaryItem]
        /// </summary>
        private readonly Dictionary<Int32, DescriptionIdDictionaryItem> _regionDictionary = new Dictionary<int, DescriptionIdDictionaryItem>();

        /// <summary>
        /// [CodedValueId] -> [SCType]
        /// </summary>
        private readonly Dictionary<Int32, SCType> _scTypeDictionary = new Dictionary<int, SCType>();

        /// <summary>
        /// [TournamentId] -> [DescriptionIdDictionaryItem]
        /// </summary>
        private readonly Dictionary<Int32, DescriptionIdDictionaryItem> _tournamentDictionary = new Dictionary<int, DescriptionIdDictionaryItem>();

        /// <summary>
        /// [InjuryCodeId] -> [InjuryCodeDictionaryItem]
        /// </summary>
        private readonly Dictionary<Int32, InjuryCodeDictionaryItem> _injuryCodeDictionary = new Dictionary<int, InjuryCodeDictionaryItem>();

        /// <summary>
        /// [ConsultationGroupId] -> [DescriptionIdDictionaryItem]
        /// </summary>
        private readonly Dictionary<Int32, DescriptionIdDictionaryItem> _consultationGroupDictionary = new Dictionary<int, DescriptionIdDictionaryItem>();

        /// <summary>
        /// [MedicalConsultationGroupMemberId] -> [GroupId] For ConsultationGroupFavourites
        /// </summary>
        private readonly Dictionary<Int32, Int32> _consultationGroupMemberGroupDictionary = new Dictionary<int, Int32>();

        /// <summary>
        /// [MedicalConsultationGroupMemberId] -> [DateTime]
        /// </summary>
        private readonly Dictionary<Int32, DateTime> _consultationGroupMemberMinDateDictionary = new Dictionary<int, DateTime>();

        /// <summary>
        /// [MedicalConsultationGroupMemberId] -> [DateTime]
        /// </summary>
        private readonly Dictionary<Int32, DateTime> _consultationGroupMemberMaxDateDictionary = new Dictionary<int, DateTime>();

        /// <summary>
        /// [PersonId] -> [DescriptionIdDictionaryItem]
        /// </summary>
        private readonly Dictionary<Int32, DescriptionIdDictionaryItem> _consultantDictionary = new Dictionary<int, DescriptionIdDictionaryItem>();

        /// <summary>
        /// [PersonId] -> [DescriptionIdDictionaryItem]
        /// </summary>
        private readonly Dictionary<Int32, DescriptionIdDictionaryItem> _surgeonDictionary = new Dictionary<int, DescriptionIdDictionaryItem>();

        /// <summary>
        /// [GameAnalysisId] -> [GameAnalysisMatchDictionaryItem]
        /// </summary>
        private readonly Dictionary<Int32, GameAnalysisMatchDictionaryItem> _gameAnalysisMatchDictionary = new Dictionary<int, GameAnalysisMatchDictionaryItem>();

        /// <summary>
        /// [MedicalEventId] -> [MedicalEventDictionaryItem]
        /// </summary>
        private readonly Dictionary<Int32, MedicalEventDictionaryItem> _medicalEventDictionary = new Dictionary<int, MedicalEventDictionaryItem>();

        /// <summary>
        /// [Id] -> [GameAnalysisClubDictionaryItem]
        /// </summary>
        private readonly Dictionary<Int32, GameAnalysisClubDictionaryItem> _gameAnalysisClubDictionary = new Dictionary<int, GameAnalysisClubDictionaryItem>();

        /// <summary>
        /// [PersonId] -> [DescriptionIdDictionaryItem]
        /// </summary>
        private readonly Dictionary<Int32, DescriptionIdDictionaryItem> _gameAnalysisPlayerDictionary = new Dictionary<int, DescriptionIdDictionaryItem>();

        /// <summary>
        /// [TournamentTypeId] -> [DescriptionIdDictionaryItem]
        /// </summary>
        private readonly Dictionary<Int32, DescriptionIdDictionaryItem> _tournamentTypeDictionary = new Dictionary<int, DescriptionIdDictionaryItem>();
        
        /// <summary>
        /// [Id] -> [PersonId] -> [Person]
        /// </summary>
        private readonly Dictionary<Int32, Dictionary<Int32, Person>> _groupPersonDictionary = new Dictionary<int, Dictionary<int, Person>>();
        
        /// <summary>
        /// [PersonId] -> [PersonDictionaryItem]
        /// </summary>
        private readonly Dictionary<Int32, PersonDictionaryItem> _personDictionary = new Dictionary<int, PersonDictionaryItem>();

        /// <summary>
        /// [CampId] -> [Group]
        /// </summary>
        private readonly Dictionary<Int32, Group> _campDictionary = new Dictionary<int, Group>();

        /// <summary>
        /// [GroupId] -> [Group]
        /// </summary>
        private readonly Dictionary<Int32, Group> _groupDictionary = new Dictionary<int, Group>();

        /// <summary>
        /// [SeasonId] -> [DescriptionIdDictionaryItem]
        /// </summary>
        private readonly Dictionary<Int32, DescriptionIdDictionaryItem> _seasonDictionary = new Dictionary<int, DescriptionIdDictionaryItem>();

        /// <summary>
        /// [SeriesId] -> [DescriptionIdDictionaryItem]
        /// </summary>
        private readonly Dictionary<Int32, DescriptionIdDictionaryItem> _seriesDictionary = new Dictionary<int, DescriptionIdDictionaryItem>();

        /// <summary>
        /// [ScExerciseId] -> [ScExerciseDictionaryItem]
        /// </summary>
        private readonly Dictionary<Int32, SCExerciseDictionaryItem> _scExerciseDictionary = new Dictionary<int, SCExerciseDictionaryItem>();

        /// <summary>
        /// [RoleMemberId] -> [RoleMember]
        /// </summary>
        private readonly Dictionary<Int32, RoleMember> _roleMemberDictionary = new Dictionary<int, RoleMember>();

        // Public properties ---------------------------------------------------

        /// <summary>
        /// code_type_id    =>  CodeTypeDictionaryItem
        /// </summary>
        public Dictionary<Int32, CodeTypeDictionaryItem> CodeTypeDictionary
        {
            // The getter returns the field itself rather than a copy, so callers add entries
            // straight into this shared instance.
            get
            {
                // The field is readonly and created at construction, so this never returns null;
                // the map starts empty until a caller fills it.
                return _codeTypeDictionary;
            }
        }

        /// <summary>
        /// code_typed_value_id  =>  DescriptionIdDictionaryItem
        /// </summary>
        public Dictionary<Int32, DescriptionIdDictionaryItem> RegionDictionary
        {
            get
            {
                return _regionDictionary;
            }
        }

        /// <summary>
        /// RegionCodedValueId   =>  SCType
        /// </summary>
        public Dictionary<Int32, SCType> SCTypeDictionary
        {
            get
            {
                return _scTypeDictionary;
            }
        }

        /// <summary>
        /// TournamentId => DescriptionIdDictionaryItem
        /// </summary>
        public Dictionary<Int32, DescriptionIdDictionaryItem> TournamentDictionary
        {
            // Like the other maps here, this one is keyed purely by id. Adding an existing key
            // through the dictionary's Add throws, while the indexer overwrites.
            get
            {
                return _tournamentDictionary;
            }
        }

        /// <summary>
        /// SeasonId            =>  SeasonId DescriptionIdDictionaryItem
        /// </summary>
        public Dictionary<Int32, DescriptionIdDictionaryItem> SeasonDictionary
        {
            get
            {
                return _seasonDictionary;
            }
        }

        /// <summary>
        /// SeriesId            =>  SeriesId DescriptionIdDictionaryItem
        /// </summary>
        public Dictionary<Int32, DescriptionIdDictionaryItem> SeriesDictionary
        {
            get
            {
                return _seriesDictionary;
            }
        }

        /// <summary>
        /// injury_code_id => medical_injury_code
        /// </summary>
        public Dictionary<int, InjuryCodeDictionaryItem> InjuryCodeDictionary
        {
            // Both the keys and the item contents come from whoever fills the map; nothing here
            // checks that they agree.
            get
            {
                return _injuryCodeDictionary;
            }
        }

        /// <summary>
        /// ConsultationGroupId =>  DescriptionIdDictionaryItem
        /// </summary>
        public Dictionary<Int32, DescriptionIdDictionaryItem> ConsultationGroupDictionary
        {
            get
            {
                // ConsultationGroupDictionaryBySearchDate takes its group descriptions from this
                // map. A group with no entry here is left out of that method's result, even when
                // its members cover the search date.
                return _consultationGroupDictionary;
            }
        }
        
        /// <summary>
        /// MedicalConsultationGroupMemberId => DateTime
        /// Used for grouping group dates for consultation group favourites
        /// </summary>
        public Dictionary<Int32, DateTime> ConsultationGroupMemberMinDateDictionary
        {
            get
            {
                // This map holds start dates, one per member id. A member is considered by the
                // search method only if it also has an entry in the end-date map and the
                // member-to-group map.
                return _consultationGroupMemberMinDateDictionary;
            }
        }
        
        /// <summary>
        /// MedicalConsultationGroupMemberId => DateTime
        /// Used for grouping group dates for consultation group favourites
        /// </summary>
        public Dictionary<Int32, DateTime> ConsultationGroupMemberMaxDateDictionary
        {
            get
            {
                // This map holds end dates, keyed the same way as the start-date map. The search
                // method treats both bounds as inclusive.
                return _consultationGroupMemberMaxDateDictionary;
            }
        }

        /// <summary>
        /// MedicalConsultationGroupMemberId => GroupId
        /// Used for grouping group dates for consultation group favourites
        /// </summary>
        public Dictionary<Int32, Int32> ConsultationGroupMemberGroupDictionary
        {
            get
            {
                // The search method walks this map, so it decides which members are looked at; a
                // member found only in the date maps is never seen.
                return _consultationGroupMemberGroupDictionary;
            }
        }

        /// <summary>
        /// Returns a new map from group id to a relabelled item, for every group that has at least
        /// one member whose start and end dates bracket searchDate. Example: member 10 is in group
        /// 5 from 1 Jan 2007 to 30 Jun 2007, and member 11 is in group 5 from 1 Mar 2007 to 31 Dec
        /// 2007. With searchDate 1 Apr 2007 both match, so the group's span becomes 1 Jan to 31 Dec
        /// and its label is the description plus " (2007 - Full Year)". An empty member map yields
        /// an empty result.
        /// </summary>
        public Dictionary<Int32, DescriptionIdDictionaryItem> ConsultationGroupDictionaryBySearchDate(DateTime searchDate)
        {
            // consultation_group_id => date_start
            Dictionary<Int32, DateTime> minDates = new Dictionary<int, DateTime>();
            
            // consultation_group_id => date_end 
            Dictionary<Int32, DateTime> maxDates = new Dictionary<int, DateTime>();

            // consultation_group_id => consultation_group_description
            Dictionary<Int32, string> descriptions = new Dictionary<int, string>();

            // The loop folds members into per-group minimums and maximums, so the order in which
            // the dictionary yields its pairs does not change the result.
            foreach (KeyValuePair<Int32, Int32> pair in _consultationGroupMemberGroupDictionary)
            {
                Int32 consultationGroupMemberId = pair.Key;
                Int32 consultationGroupId = pair.Value;

                DateTime minDateStart;
                DateTime maxDateEnd;

                // A member needs both a start date and an end date; if either is missing, the
                // member is skipped without error.
                if (_consultationGroupMemberMinDateDictionary.TryGetValue(consultationGroupMemberId, out minDateStart) &&
                    _consultationGroupMemberMaxDateDictionary.TryGetValue(consultationGroupMemberId, out maxDateEnd))
                {
                    // Both bounds are inclusive, and the comparison includes the time of day. An
                    // end stored at midnight therefore does not cover a searchDate later on that
                    // same day.
                    if (minDateStart <= searchDate && maxDateEnd >= searchDate)
                    {
                        DateTime currentMin;
                        // This keeps the earliest start among a group's matching members, so the
                        // label spans from the first matching member's start.
                        if (minDates.TryGetValue(consultationGroupId, out currentMin))
                        {
                            if (minDateStart < currentMin)
                            {
                                minDates[consultationGroupId] = minDateStart;
                            }
                        }
                        else
                        {
                            minDates.Add(consultationGroupId, minDateStart);
                        }

                        DateTime currentMax;
                        // This keeps the latest end among a group's matching members, mirroring
                        // the start-date step above.
                        if (maxDates.TryGetValue(consultationGroupId, out currentMax))
                        {
                            if (maxDateEnd > currentMax)
                            {
                                maxDates[consultationGroupId] = maxDateEnd;
                            }
                        }
                        else
                        {
                            maxDates.Add(consultationGroupId, maxDateEnd);
                        }

                        DescriptionIdDictionaryItem consultationGroup;

                        // The description is read once per group. If the group has no description
                        // entry, its dates are still collected but never used, because the result
                        // is built only from the descriptions map.
                        if (!descriptions.ContainsKey(consultationGroupId) && 
                            _consultationGroupDictionary.TryGetValue(consultationGroupId, out consultationGroup))
                        {
                            descriptions.Add(consultationGroupId, consultationGroup.Description);
                        }
                    }
                }
            }

            // The capacity equals the number of groups that will be added, since each description
            // produces exactly one entry.
            Dictionary<Int32, DescriptionIdDictionaryItem> consultationGroupDictionaryForSearchDate = 
                new Dictionary<Int32, DescriptionIdDictionaryItem>(descriptions.Count);

            foreach (KeyValuePair<Int32, string> description in descriptions)
            {
                Int32 consultationGroupId = description.Key;
                string consultationGroupDescription = description.Value;

                // Indexing minDates and maxDates cannot fail here, because any group that reached
                // descriptions was added to both maps in the same loop pass.
                consultationGroupDictionaryForSearchDate.Add(consultationGroupId,
                    new DescriptionIdDictionaryItem(consultationGroupId, 
                        consultationGroupDescription + " (" + 
                        FormatDateRange(minDates[consultationGroupId], maxDates[consultationGroupId]) + ")"));
            }

            // A fresh dictionary is built on each call and nothing is cached, so later changes to
            // the member maps show up the next time it is called.
            return consultationGroupDictionaryForSearchDate;
        }

        /// <summary>
        /// Turns a date span into a short label, trying the whole-year and half-year patterns
        /// before the general same-year formats. Month names follow the current culture, because
        /// ToString is called without a format provider.
        /// </summary>
        public string FormatDateRange(DateTime dateStart, DateTime dateEnd)
        {
            // Forty characters is only a starting capacity; the builder grows if a long localized
            // month name needs more room.
            StringBuilder result = new StringBuilder(40);

            // Matches only 1 Jan to 31 Dec of one year, for example 2007 giving "2007 - Full
            // Year". This case must come before the same-year branch, or that branch would catch
            // it first.
            if (dateStart.Year == dateEnd.Year && dateStart.Month == 1 && dateStart.Day == 1 &&
                dateEnd.Month == 12 && dateEnd.Day == 31)
            {
                // 2007 - Full Year
                result.Append(dateStart.Year).Append(" - Full Year");
            }
            else if (dateStart.Year == dateEnd.Year && dateStart.Month == 1 && dateStart.Day == 1 &&
                dateEnd.Month == 6 && dateEnd.Day == 30)
            {
                // 2007 - First half
                result.Append(dateStart.Year).Append(" - 1st Half");
            }
            else if (dateStart.Year == dateEnd.Year && dateStart.Month == 7 && dateStart.Day == 1 &&
                dateEnd.Month == 12 && dateEnd.Day == 31)
            {
                // 2007 - Second half
                result.Append(dateStart.Year).Append(" - 2nd Half");
            }
            else if (dateStart.Year == dateEnd.Year) // If the dates are in the same year
            {
                // Same year and month, for example 21 to 23 Aug 2007, where the year and month are
                // printed only once, after the end day.
                if (dateStart.Month == dateEnd.Month) // and the same month, display 21 to 23 Aug 2007
                {
                    // Equal days give a single date, such as "21 Aug 2007". The time of day is
                    // ignored because only the date parts are printed.
                    if (dateStart.Day == dateEnd.Day)
                    {
                        result.Append(dateEnd.ToString("d MMM yyyy"));
                    }
                    else
                    {
                        // The "%d" form prints just the day without a leading zero. A bare "d"
                        // would be read as the standard short-date format and print a full date
                        // instead.
                        result.Append(dateStart.ToString("%d"));
                        result.Append(" to ");
                        result.Append(dateEnd.ToString("d MMM yyyy"));
                    }
                }
                else
                {
                    // Different months in one year, for example "3 Feb to 21 Aug 2007", where the
                    // year appears only after the end date.
                    result.Append(dateStart.ToString("d MMM"));
                    result.Append(" to ");
                    result.Append(dateEnd.ToString("d MMM yyyy"));
                }
            }
            else
            {
                // Spans that cross years print both dates in full, for example "20 Dec 2007 to 5
                // Jan 2008". No check is made that the start comes before the end.
                result.Append(dateStart.ToString("d MMM yyyy"));
                result.Append(" to ");
                result.Append(dateEnd.ToString("d MMM yyyy"));
            }

            return result.ToString();
        }

        /// <summary>
        /// person.person_id   =>  person.description
        /// </summary>
        public Dictionary<Int32, DescriptionIdDictionaryItem> ConsultantDictionary
        {
            get
            {
                return _consultantDictionary;
            }
        }

        /// <summary>
        /// person.person_id   =>  person.description
        /// </summary>
        public Dictionary<Int32, DescriptionIdDictionaryItem> SurgeonDictionary
        {
            get
            {
                return _surgeonDictionary;
            }
        }
        
        /// <summary>
        /// medical_game_analysis_id  =>  GameAnalysisMatchDictionaryItem
        /// </summary>
        public Dictionary<Int32, GameAnalysisMatchDictionaryItem> GameAnalysisMatchDictionary
        {
            get
            {
                return _gameAnalysisMatchDictionary;
            }
        }

        /// <summary>
        /// medical_event_id  =>  MedicalEventDictionaryItem
        /// </summary>
        public Dictionary<Int32, MedicalEventDictionaryItem> MedicalEventDictionary
        {
            get
            {
                return _medicalEventDictionary;
            }
        }

        /// <summary>
        /// Id  =>  GameAnalysisClubDictionaryItem
        /// </summary>
        public Dictionary<Int32, GameAnalysisClubDictionaryItem> GameAnalysisClubDictionary
        {
            get
            {
                return _gameAnalysisClubDictionary;
            }
        }

        /// <summary>
        /// PersonId   =>  Person.Description
        /// </summary>
        public Dictionary<Int32, DescriptionIdDictionaryItem> GameAnalysisPlayerDictionary
        {
            get
            {
                return _gameAnalysisPlayerDictionary;
            }
        }

        /// <summary>
        /// TournamentTypeId   =>  DescriptionIdDictionaryItem
        /// </summary>
        public Dictionary<Int32, DescriptionIdDictionaryItem> TournamentTypeDictionary
        {
            get
            {
                return _tournamentTypeDictionary;
            }
        }

        /// <summary>
        /// Id   ->   [person.person_id -> Person]
        /// </summary>
        public Dictionary<Int32, Dictionary<Int32, Person>> GroupPersonDictionary
        {
            get
            {
                return _groupPersonDictionary;
            }
        }
        
        /// <summary>
        /// Complete person dictionary.
        /// </summary>
        public Dictionary<Int32, PersonDictionaryItem> PersonDictionary
        {
            get
            {
                return _personDictionary;
            }
        }

        /// <summary>
        /// role_member_id   ->   RoleMember
        /// </summary>
        public Dictionary<Int32, RoleMember> RoleMemberDictionary
        {
            get
            {
                return _roleMemberDictionary;
            }
        }

        /// <summary>
        /// SC exercise.sc_exercise_id => description
        /// </summary>
        public Dictionary<Int32, SCExerciseDictionaryItem> SCExerciseDictionary
        {
            get
            {
                return _scExerciseDictionary;
            }
        }

        /// <summary>
        /// campId => Group
        /// </summary>
        public Dictionary<Int32, Group> CampDictionary
        {
            get
            {
                return _campDictionary;
            }
        }

        /// <summary>
        /// groupId => Group
        /// </summary>
        public Dictionary<Int32, Group> GroupDictionary
        {
            get
            {
                return _groupDictionary;
            }
        }
    }

    /// <summary>
    /// Stores details of a person together with whether they are a current member of the group
    /// </summary>
    public sealed class PersonDictionaryItem
    {
        /// <summary>
        /// Both fields are set once in the constructor and never change afterwards, so the item
        /// keeps whatever Person reference it was given.
        /// </summary>
        private readonly Person _person;
        private readonly Boolean _currentGroupMember;

        /// <summary>
        /// Constructs a dictionary item
        /// </summary>
        public PersonDictionaryItem(Person person, Boolean currentGroupMember)
        {
            // The person argument is stored as given, with no null check, so a null Person here is
            // returned as null by the Person property.
            _person = person;
            _currentGroupMember = currentGroupMember;
        }

        /// <summary>
        /// basic person details
        /// </summary>
        public Person Person
        {
            // The getter returns the stored Person reference, so any change a caller makes to that
            // object is shared with every other holder.
            get
            {
                return _person;
            }
        }

        /// <summary>
        /// Whether the person is a current member of the group
        /// </summary>
        public Boolean CurrentGroupMember
        {
            // The flag reflects membership at the moment the item was built; if membership
            // changes, a new item must replace this one in the person map.
            get
            {
                return _currentGroupMember;
            }
        }
    }
}
