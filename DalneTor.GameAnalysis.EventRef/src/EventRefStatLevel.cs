/*
 * Reads one statLevel XML element and its nested statGroup children into an immutable object, and
 * writes it back in the same attribute format. LoadFromXml parses attributes into locals and
 * copies them to fields only after id and text are checked. It loads children only when the level
 * matches the requested call levels and debug setting; otherwise it skips the whole subtree. The
 * lookup and condition methods take string keys, parse them as integer stat group ids, and search
 * the group tree through EventRefStatGroup's own methods. Results from several groups are combined
 * by a caller-supplied builder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using System.Xml;

using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.EventRef
{
	public sealed class EventRefStatLevel : IEventRefLevel
	{
		public const string ElementName = "statLevel";
		const string _attributeId = "id";
		const string _attributeCallLevel = "callLevel";
		const string _attributeText = "text";
		const string _attributeDateTimeDisabled = "dateTimeDisabled";
		const string _attributeDefault = "default";
		const string _attributeApplicability = "applicability";
		const string _attributeInDebug = "inDebug";
		const string _attributePlatforms = "platforms";
		const string _attributeLicencee = "licencee";
		const string _attributeForeColorArgb = "foreColorArgb";
		const string _attributeBackColorArgb = "backColorArgb";
		const string _attributeFontBold = "fontBold";
		const string _booleanTrue = "true";
		const string _booleanFalse = "false";
		const string _applicabilitySource = "source";
		const string _applicabilityOutcome = "outcome";
		const string _platformDesktopSelectEvents = "DesktopSelectEvents";
		const string _platformDesktopDesign = "DesktopDesign";
		const string _platformAmsSelectEvents = "AmsSelectEvents";
		const string _platformAmsDesign = "AmsDesign";
		const char _callLevelSep = '~';
		const char _platformSep = '~';

		private int _id;
		private CallLevel _callLevelMask = CallLevel.All;
		private EventRefApplicability _applicability = EventRefApplicability.Source;
		private string _text;
		private DateTime _dateTimeDisabled = EventRefConstants.DateTimeDisabledDefault;
		private bool _default;
		private bool _inDebug;
		/// <summary>
		/// Stays null unless a platforms attribute was read; SaveToXml writes the attribute only
		/// when it is non-null.
		/// </summary>
		private IList<EventRefPlatform> _platforms;
		private string _licencee = "-1";
		private int _foreColorArgb = 192;
		private int _backColorArgb = 16777215;
		private bool _fontBold;
		/// <summary>
		/// Starts as the shared empty list, so enumerating groups before or without loading needs
		/// no null check. The static field below is initialised when the type is initialised,
		/// before any instance field initialiser runs.
		/// </summary>
		private IList<EventRefStatGroup> _statGroups = _statGroupsEmpty;
		static readonly ReadOnlyCollection<EventRefStatGroup> _statGroupsEmpty = new ReadOnlyCollection<EventRefStatGroup>(new EventRefStatGroup[0]);

		/// <summary>
		/// Only LoadFromXml sets the fields; until it runs, the properties return the defaults
		/// above.
		/// </summary>
		internal EventRefStatLevel()
		{
		}

		public int Id
		{
			get
			{
				return _id;
			}
		}

		public CallLevel CallLevelMask
		{
			get
			{
				return _callLevelMask;
			}
		}

		public EventRefApplicability Applicability
		{
			get
			{
				return _applicability;
			}
		}

		internal IList<EventRefPlatform> Platforms
		{
			get
			{
				return _platforms;
			}
		}

		public string Text
		{
			get
			{
				return _text;
			}
		}

		public DateTime DateTimeDisabled
		{
			get
			{
				return _dateTimeDisabled;
			}
		}

		public bool Default
		{
			get
			{
				return _default;
			}
		}

		public bool InDebug
		{
			get
			{
				return _inDebug;
			}
		}

		public string Licencee
		{
			get
			{
				return _licencee;
			}
		}

		public int ForeColorArgb
		{
			get
			{
				return _foreColorArgb;
			}
		}

		public int BackColorArgb
		{
			get
			{
				return _backColorArgb;
			}
		}

		public bool FontBold
		{
			get
			{
				return _fontBold;
			}
		}

		/// <summary>
		/// The reader must sit on a statLevel start element, and on return it is past that element.
		/// When allowDebug is true, unknown attributes or children throw; when false, they are
		/// ignored. findBaseFilterByName is only passed on to each stat group.
		/// </summary>
		internal void LoadFromXml(XmlReader reader, CallLevel callLevelMaskToLoad, bool allowDebug, Func<string, EventRefFilter> findBaseFilterByName)
		{
			if (reader.NodeType != XmlNodeType.Element || reader.Name != ElementName)
				throw new InvalidOperationException(string.Format("Unexpected node = {0}/{1}", reader.NodeType.ToString(), reader.Name));

			IFormatProvider provider = CultureInfo.InvariantCulture;

			int id = 0;
			CallLevel callLevelMask = CallLevel.All;
			string text = null;
			DateTime dateTimeDisabled = EventRefConstants.DateTimeDisabledDefault;
			EventRefApplicability applicability = EventRefApplicability.Source;
			bool dflt = false;
			bool inDebug = false;
			IList<EventRefPlatform> platforms = null;
			string licencee = "-1";
			int foreColorArgb = 192;
			int backColorArgb = 16777215;
			bool fontBold = false;

			// Each attribute overwrites its local default. A throw here leaves the object's fields
			// exactly as they were.
			if (reader.MoveToFirstAttribute())
			{
				do
				{
					string name = reader.Name;
					string value = reader.Value;

					switch (name)
					{
						case _attributeId:
							// Only a positive integer is accepted, so "0" and "-3" both throw.
							if (!int.TryParse(value, NumberStyles.Integer, provider, out id) || id <= 0)
								throw new InvalidOperationException(string.Format("Unexpected {0} = {1}", name, value));
							break;
						case _attributeCallLevel:
							// Accepts either a plain integer or call level names joined by '~'.
							callLevelMask = ParseCallLevelMask(value);
							break;
						case _attributeText:
							text = value;
							if (string.IsNullOrEmpty(text))
								throw new InvalidOperationException(string.Format("Unexpected {0} = {1}", name, value));
							break;
						case _attributeDateTimeDisabled:
							if (!DateTime.TryParse(value, out dateTimeDisabled))
								throw new InvalidOperationException(string.Format("Unexpected {0} = {1}", name, value));
							break;
						case _attributeDefault:
							dflt = ParseBoolean(value);
							break;
						case _attributeApplicability:
							applicability = ParseApplicability(value);
							break;
						case _attributeInDebug:
							inDebug = ParseBoolean(value);
							break;
						case _attributePlatforms:
							// ParsePlatforms drops repeats, and the result is wrapped read-only so
							// callers can't change it.
							platforms = new ReadOnlyCollection<EventRefPlatform>(ParsePlatforms(value));
							break;
						case _attributeLicencee:
							licencee = value;
							break;
						case _attributeForeColorArgb:
							// Parsed as bare hex without a "0x" prefix, so "C0" gives 192. Eight
							// digits such as "FFFFFFFF" overflow into a negative int (-1).
							if (!int.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out foreColorArgb))
								throw new InvalidOperationException(string.Format("Unexpected {0} = {1}", name, value));
							break;
						case _attributeBackColorArgb:
							if (!int.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out backColorArgb))
								throw new InvalidOperationException(string.Format("Unexpected {0} = {1}", name, value));
							break;
						case _attributeFontBold:
							// bool.TryParse ignores case, so it accepts the "True" that SaveToXml
							// writes, unlike the lowercase-only ParseBoolean.
							if (!bool.TryParse(value, out fontBold))
								throw new InvalidOperationException(string.Format("Unexpected {0} = {1}", name, value));
							break;
						default:
							string skipMessage = string.Format("Unexpected attribute = {0} on element = {1}", name, ElementName);
							if (allowDebug)
								throw new InvalidOperationException(skipMessage);
							break;
					}
				}
				while (reader.MoveToNextAttribute());

				// Returns the reader from the last attribute to the element itself, so the
				// IsEmptyElement, Read and Skip calls below act on the element.
				reader.MoveToElement();
			}

			// An absent id attribute leaves the local at 0, so this check catches it.
			if (id <= 0)
				throw new InvalidOperationException(string.Format("Missing {0}", _attributeId));

			if (string.IsNullOrEmpty(text))
				throw new InvalidOperationException(string.Format("Missing {0}", _attributeText));

			// From here the attribute values are committed. A later failure while reading children
			// or checking duplicates leaves these new values alongside the previous _statGroups.
			_id = id;
			_callLevelMask = callLevelMask;
			_applicability = applicability;
			_text = text;
			_dateTimeDisabled = dateTimeDisabled;
			_default = dflt;
			_inDebug = inDebug;
			_platforms = platforms;
			_licencee = licencee;
			_foreColorArgb = foreColorArgb;
			_backColorArgb = backColorArgb;
			_fontBold = fontBold;

			EventRefStatGroup[] statGroupIdsOrdered = null;
			int statGroupIdCount = 0;
			// Children load only if the level's mask shares at least one bit with the requested
			// mask, and the level is not debug-only unless debug is allowed.
			if ((callLevelMaskToLoad & callLevelMask) != 0
				&& (allowDebug || !inDebug)
			)
			{
				// A self-closing element has no children and no end tag, so the final Read alone
				// moves past it.
				if (!reader.IsEmptyElement)
				{
					reader.Read();
					// NodeType None guards against reading past the end of the input.
					while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
					{
						if (reader.NodeType == XmlNodeType.Element)
						{
							string name = reader.Name;
							switch (name)
							{
								case "statGroup":
									// The buffer starts at 16 and doubles when full; the 17th
									// group grows it to 32.
									if (statGroupIdsOrdered == null)
										statGroupIdsOrdered = new EventRefStatGroup[16];
									else if (statGroupIdsOrdered.Length <= statGroupIdCount)
										Array.Resize(ref statGroupIdsOrdered, 2 * statGroupIdCount);
									statGroupIdsOrdered[statGroupIdCount] = new EventRefStatGroup();
									// The loop moves on only if the group's LoadFromXml leaves the
									// reader past that group's element.
									statGroupIdsOrdered[statGroupIdCount].LoadFromXml(reader, allowDebug, findBaseFilterByName);
									statGroupIdCount++;
									break;
								default:
									string skipMessage = string.Format("Unexpected child element = {0}", name);
									if (allowDebug)
										throw new InvalidOperationException(skipMessage);
									// Skip jumps over the whole unknown subtree rather than one
									// node.
									reader.Skip();
									break;
							}
						}
						else
						{
							// Text, whitespace and comment nodes are stepped over one at a time.
							reader.Read();
						}
					}
				}
				// Consumes this level's end tag, or the self-closing element itself.
				reader.Read();
			}
			else
			{
				// Skip passes over the element and all its children, so the level keeps no stat
				// groups.
				reader.Skip();
			}

			// Pairwise check among the directly loaded groups only. A legacy id of 0 or below
			// means none, so several groups may share it.
			for (int i = 0; i < statGroupIdCount; i++)
			{
				int currentId = statGroupIdsOrdered[i].Id;
				int currentLegacId = statGroupIdsOrdered[i].LegacyId;
				for (int x = 0; x < i; x++)
				{
					if (currentId == statGroupIdsOrdered[x].Id)
						throw new InvalidOperationException(string.Format("Duplicate stat group id = {0}", currentId));
					if (currentLegacId > 0 && currentLegacId == statGroupIdsOrdered[x].LegacyId)
						throw new InvalidOperationException(string.Format("Duplicate stat group legacy id = {0}", currentLegacId));
				}
			}

			// Trimming to the count means the read-only list exposes only loaded groups. With zero
			// groups, the shared empty list is reused.
			if (statGroupIdCount > 0)
			{
				Array.Resize(ref statGroupIdsOrdered, statGroupIdCount);
				_statGroups = new ReadOnlyCollection<EventRefStatGroup>(statGroupIdsOrdered);
			}
			else
			{
				_statGroups = _statGroupsEmpty;
			}
		}

		/// <summary>
		/// Matches only the exact lowercase strings; "True" or "" throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		static bool ParseBoolean(string value)
		{
			switch (value)
			{
				case _booleanTrue:
					return true;
				case _booleanFalse:
					return false;
				default:
					string message = string.Format("Unexpected boolean = {0}", value);
					throw new ArgumentOutOfRangeException("value", message);
			}
		}

		static string BooleanToString(bool value)
		{
			return value ? _booleanTrue : _booleanFalse;
		}

		/// <summary>
		/// A numeric value is cast directly without checking it against defined flags. Otherwise
		/// each '~'-separated name is OR-ed in, and a name that maps to CallLevel.None throws.
		/// </summary>
		static CallLevel ParseCallLevelMask(string value)
		{
			int maskInteger;
			if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out maskInteger))
				return (CallLevel)maskInteger;

			CallLevel mask = CallLevel.None;
			string[] values = value.Split(_callLevelSep);
			foreach (string subValue in values)
			{
				CallLevel subMask = CallLevels.ParseCallLevel(subValue);
				if (subMask == CallLevel.None)
					throw new InvalidOperationException(string.Format("Unexpected call level = {0}", subValue));

				mask |= subMask;
			}

			return mask;
		}

		/// <summary>
		/// Always numeric, so the saved value round-trips through the integer branch of
		/// ParseCallLevelMask.
		/// </summary>
		static string CallLevelMaskToString(CallLevel value)
		{
			return ((int)value).ToString(CultureInfo.InvariantCulture);
		}

		static EventRefApplicability ParseApplicability(string value)
		{
			switch (value)
			{
				case _applicabilitySource:
					return EventRefApplicability.Source;
				case _applicabilityOutcome:
					return EventRefApplicability.Outcome;
				default:
					string message = string.Format("Unexpected applicability = {0}", value);
					throw new ArgumentOutOfRangeException("value", message);
			}
		}

		static string ApplicabilityToString(EventRefApplicability value)
		{
			switch (value)
			{
				case EventRefApplicability.Source:
					return _applicabilitySource;
				case EventRefApplicability.Outcome:
					return _applicabilityOutcome;
				default:
					string message = string.Format("Unexpected applicability = {0}", value);
					throw new ArgumentOutOfRangeException("value", message);
			}
		}

		/// <summary>
		/// The HashSet collapses repeats, so "AmsDesign~AmsDesign" yields one entry. The array
		/// follows the set's enumeration order, and an empty segment throws in ParsePlatform.
		/// </summary>
		static IList<EventRefPlatform> ParsePlatforms(string value)
		{
			HashSet<EventRefPlatform> set = new HashSet<EventRefPlatform>();
			string[] values = value.Split(_platformSep);
			foreach (string subValue in values)
				set.Add(ParsePlatform(subValue));
			EventRefPlatform[] platforms = new EventRefPlatform[set.Count];
			set.CopyTo(platforms, 0);
			return platforms;
		}

		/// <summary>
		/// An empty list produces an empty string.
		/// </summary>
		static string PlatformsToString(IList<EventRefPlatform> platforms)
		{
			StringBuilder sb = new StringBuilder();
			string separator = string.Empty;
			foreach (EventRefPlatform platform in platforms)
			{
				sb.Append(separator).Append(PlatformToString(platform));
				separator = _platformSep.ToString();
			}
			return sb.ToString();
		}

		static EventRefPlatform ParsePlatform(string value)
		{
			switch (value)
			{
				case _platformDesktopSelectEvents:
					return EventRefPlatform.DesktopSelectEvents;
				case _platformDesktopDesign:
					return EventRefPlatform.DesktopDesign;
				case _platformAmsSelectEvents:
					return EventRefPlatform.AmsSelectEvents;
				case _platformAmsDesign:
					return EventRefPlatform.AmsDesign;
				default:
					string message = string.Format("Unexpected platform = {0}", value);
					throw new ArgumentOutOfRangeException("value", message);
			}
		}

		static string PlatformToString(EventRefPlatform value)
		{
			switch (value)
			{
				case EventRefPlatform.DesktopSelectEvents:
					return _platformDesktopSelectEvents;
				case EventRefPlatform.DesktopDesign:
					return _platformDesktopDesign;
				case EventRefPlatform.AmsSelectEvents:
					return _platformAmsSelectEvents;
				case EventRefPlatform.AmsDesign:
					return _platformAmsDesign;
				default:
					string message = string.Format("Unexpected platform = {0}", value);
					throw new ArgumentOutOfRangeException("value", message);
			}
		}

		/// <summary>
		/// Optional attributes are written only when they differ from the loader's defaults, so
		/// reloading yields the same values. A mask whose integer value is negative is omitted and
		/// reloads as CallLevel.All. Colours are written as bare hex to match the HexNumber parse.
		/// Text and applicability are always written.
		/// </summary>
		public void SaveToXml(XmlWriter writer)
		{
			IFormatProvider provider = CultureInfo.InvariantCulture;

			writer.WriteStartElement(ElementName);
			writer.WriteAttributeString(_attributeId, _id.ToString(provider));
			if ((int)_callLevelMask >= 0)
				writer.WriteAttributeString(_attributeCallLevel, CallLevelMaskToString(_callLevelMask));
			writer.WriteAttributeString(_attributeText, _text);
			if (_default)
				writer.WriteAttributeString(_attributeDefault, BooleanToString(_default));
			if (_foreColorArgb != 192)
				writer.WriteAttributeString(_attributeForeColorArgb, _foreColorArgb.ToString("X"));
			if (_backColorArgb != 16777215)
				writer.WriteAttributeString(_attributeBackColorArgb, _backColorArgb.ToString("X"));
			if (_fontBold)
				writer.WriteAttributeString(_attributeFontBold, _fontBold.ToString());
			writer.WriteAttributeString(_attributeApplicability, ApplicabilityToString(_applicability));
			if (_inDebug)
				writer.WriteAttributeString(_attributeInDebug, BooleanToString(_inDebug));
			if (_platforms != null)
				writer.WriteAttributeString(_attributePlatforms, PlatformsToString(_platforms));

			foreach (EventRefStatGroup statGroup in _statGroups)
				statGroup.SaveToXml(writer);

			writer.WriteEndElement();
		}

		/// <summary>
		/// Concatenates each top-level group's items in list order, and returns a new list on every
		/// call.
		/// </summary>
		public IList<IEventRefItem> GetItems()
		{
			List<IEventRefItem> items = new List<IEventRefItem>();
			foreach (EventRefStatGroup group in _statGroups)
				items.AddRange(group.GetItems());
			return items;
		}

		public string MakeSqlCondition(IList<string> keys, string sqlBitwiseAndOperator, string sqlBitwiseAndFunction)
		{
			EventRefSqlConditionBuilder builder = new EventRefSqlConditionBuilder(sqlBitwiseAndOperator, sqlBitwiseAndFunction);
			return this.BuildCondition<string>(keys, builder);
		}

		public Predicate<RecordData> CreatePredicate(IList<string> keys)
		{
			EventRefPredicateBuilder builder = new EventRefPredicateBuilder();
			return this.BuildCondition<Predicate<RecordData>>(keys, builder);
		}

		/// <summary>
		/// Each key must parse as an integer (else FormatException) and name a group somewhere in
		/// the tree (else ArgumentOutOfRangeException). The per-group terms are then OR-ed by the
		/// builder. With no keys, the builder receives an empty array.
		/// </summary>
		public T BuildCondition<T>(IList<string> keys, IEventRefConditionBuilder<T> builder)
		{
			T[] terms = new T[keys.Count];
			for (int i = 0; i < keys.Count; i++)
			{
				int statGroupId = int.Parse(keys[i], NumberFormatInfo.InvariantInfo);
				EventRefStatGroup statGroup = FindStatGroup(statGroupId, true);
				terms[i] = statGroup.BuildCondition<T>(builder);
			}
			return builder.BuildOr(terms);
		}

		/// <summary>
		/// Goes through FindItems, so unknown keys are silently ignored here, unlike in
		/// BuildCondition. Codes repeated across groups are not removed.
		/// </summary>
		public IList<string> GetStatTypeCodes(IList<string> keys)
		{
			List<string> statTypeCodes = new List<string>();
			foreach (IEventRefItem item in FindItems(keys))
				statTypeCodes.AddRange(item.GetNode().StatTypeCodes);
			return statTypeCodes;
		}

		/// <summary>
		/// Depth-first search: a group is tested before its descendants, which come before its next
		/// sibling, and the first match wins.
		/// </summary>
		EventRefStatGroup FindStatGroup(Predicate<EventRefStatGroup> matchPredicate)
		{
			foreach (EventRefStatGroup group in _statGroups)
			{
				if (matchPredicate.Invoke(group))
					return group;
				EventRefStatGroup childGroup = group.FindStatGroup(matchPredicate);
				if (childGroup != null)
					return childGroup;
			}
			return null;
		}

		/// <summary>
		/// Collects every matching group rather than the first; membership is a linear Contains
		/// over the id collection.
		/// </summary>
		IList<EventRefStatGroup> FindStatGroups(ICollection<int> statGroupIds)
		{
			List<EventRefStatGroup> foundList = new List<EventRefStatGroup>();
			FindStatGroups(foundList, delegate (EventRefStatGroup candidateGroup) {
				return statGroupIds.Contains(candidateGroup.Id);
			});
			return foundList;
		}

		void FindStatGroups(List<EventRefStatGroup> appendToList, Predicate<EventRefStatGroup> matchPredicate)
		{
			foreach (EventRefStatGroup group in _statGroups)
				group.FindStatGroupsInternal(appendToList, matchPredicate);
		}

		/// <summary>
		/// When mustBeFound is false, a missing id returns null instead of throwing.
		/// </summary>
		EventRefStatGroup FindStatGroup(int statGroupId, bool mustBeFound)
		{
			EventRefStatGroup foundGroup = FindStatGroup(delegate (EventRefStatGroup candidateGroup) {
				return candidateGroup.Id == statGroupId;
			});
			if (foundGroup == null && mustBeFound)
			{
				string message = string.Format("Missing stat group = {0} in level = {1}", statGroupId, _id);
				throw new ArgumentOutOfRangeException("statGroupId", message);
			}
			return foundGroup;
		}

		/// <summary>
		/// A non-numeric key throws FormatException whatever mustBeFound is set to.
		/// </summary>
		public IEventRefItem FindItem(string key, bool mustBeFound)
		{
			int statGroupId = int.Parse(key, CultureInfo.InvariantCulture);
			return FindStatGroup(statGroupId, mustBeFound);
		}

		/// <summary>
		/// Keys are parsed up front, so one bad key throws before any search. Ids with no matching
		/// group simply produce no item.
		/// </summary>
		public IList<IEventRefItem> FindItems(IList<string> keys)
		{
			int[] statGroupIds = new int[keys.Count];
			for (int i = 0; i < keys.Count; i++)
				statGroupIds[i] = int.Parse(keys[i], CultureInfo.InvariantCulture);
			IList<EventRefStatGroup> groups = FindStatGroups(statGroupIds);
			List<IEventRefItem> items = new List<IEventRefItem>(groups.Count);
			foreach (EventRefStatGroup group in groups)
				items.Add(group);
			return items;
		}

		/// <summary>
		/// Returns the Key of the first depth-first group with that legacy id, or null when none
		/// matches.
		/// </summary>
		public string GetKeyForLegacyId(int legacyId)
		{
			EventRefStatGroup foundGroup = FindStatGroup(delegate (EventRefStatGroup candidateGroup) {
				return candidateGroup.LegacyId == legacyId;
			});
			return (foundGroup != null) ? foundGroup.Key : null;
		}
	}
}
