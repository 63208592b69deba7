/*
 * Resolves report binding fields for codes, code types, injury codes, groups, tournaments,
 * conversation layouts, conversations and conversation thread roles held in a StoreLevel. A key
 * field is split at its first dot by SplitField into a first token and a remainder. Each resolver
 * switches on the token and, for a dotted key, hands the remainder to a child resolver that splits
 * it again. Each resolver reports a ReportResolverValueType together with a boxed value, and
 * returns None with a null value when a key or entity is not found. The GetDataBindingItems_
 * methods list the bindable fields, and child items get prefixes such as "Category1." or "Match."
 * that match the tokens the resolvers recognise.
 */
using System;
using System.Collections.Generic;
using DalneTor.Core;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using DalneTor.Utilities;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
	//? Ignore the fuss that this file appears to be massive, most of the file is just repeated, boring, code
	//we repeat the code inline rather than share because inlining is faster, and this gets run many iterations so there's value in speed

	#region Reporting

	public sealed partial class ReportResolver : IReportResolver
	{
		/// <summary>
		/// <c>keyFieldRemainder</c> is split
		/// (e.g. <c>keyFieldRemainder = "Description"</c> means get <c>codeType.Description</c>)
		/// </summary>
		private static void SplitField(string field, string fieldDefault,
			out string fieldToken0, out string fieldRemainder)
		{
			// An empty or null field takes fieldDefault as its token, or an empty token if the
			// default is also empty. The remainder is then empty: SplitField("", "Description")
			// gives ("Description", "") and SplitField(null, null) gives ("", "").
			if (string.IsNullOrEmpty(field))
			{
				if (string.IsNullOrEmpty(fieldDefault))
					fieldToken0 = string.Empty;
				else
					fieldToken0 = fieldDefault;
				fieldRemainder = string.Empty;
			}
			else
			{
				// Only the first dot splits, so "CodeType.Description.X" gives token "CodeType"
				// and remainder "Description.X", which the next resolver can split again. ".X"
				// gives ("", "X") and "A." gives ("A", "").
				var dotIndex = field.IndexOf('.');
				if (dotIndex >= 0)
				{
					fieldToken0 = field.Substring(0, dotIndex);
					fieldRemainder = field.Substring(dotIndex + 1);
				}
				else
				{
					fieldToken0 = field;
					fieldRemainder = string.Empty;
				}
			}
		}
		/// <summary>
		/// Returns None with a null value for FP.UnknownDate. Otherwise AlvoTix.CalculateAge
		/// supplies whole years and leftover days, which the chosen style turns into an Int32, a
		/// string or a Double.
		/// </summary>
		private static ReportResolverValueType CalculateAge(DateTime dob, DateTime asAt, CalculateAgeStyle style, out object value)
		{
			if (dob == FP.UnknownDate)
			{
				value = null;
				return ReportResolverValueType.None;
			}
			int nYears, nDays;
			AlvoTix.CalculateAge(dob, asAt, out nYears, out nDays);
			switch (style)
			{
				case CalculateAgeStyle.YearsFloorInt32:
					value = nYears;
					return ReportResolverValueType.Int32;
				case CalculateAgeStyle.DaysFloorInt32:
					value = nDays;
					return ReportResolverValueType.Int32;
				// The days part is left out when it is zero, and the singular is used for exactly
				// one: 1 year 0 days gives "1 year", while 12 years 1 day gives "12 years, 1 day".
				case CalculateAgeStyle.YearsAndDaysString:
					//string
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					sb.Append(nYears).Append(' ');
					if (nYears == 1)
						sb.Append("year");
					else
						sb.Append("years");
					if (nDays > 0)
					{
						sb.Append(", ").Append(nDays).Append(' ');
						if (nDays == 1)
							sb.Append("day");
						else
							sb.Append("days");
					}
					value = sb.ToString();
					return ReportResolverValueType.String;
				case CalculateAgeStyle.YearsFractionDouble:
					// Days are capped at 364 so the fraction stays below 1 and the result cannot
					// reach the next whole year. For example, 10 years 182 days gives 10 +
					// 182/365, about 10.4986.
					if (nDays >= 365)
						nDays = 364;
					value = nYears + (nDays / 365.0);
					return ReportResolverValueType.Double;
				// Any style not handled above throws, rather than returning None.
				default:
					throw new ArgumentOutOfRangeException("style", "Unexpected style = " + style);
			}
		}

		/// <summary>
		/// Copies the static item array into a new array on each call, so callers can rearrange
		/// their copy without changing the shared array.
		/// </summary>
		public static ReportBindingItem[] GetDataBindingItems_CodeType()
		{
			List<ReportBindingItem> itemList = new List<ReportBindingItem>(_dataBindingItems_CodeType);
			return itemList.ToArray();
		}
		private static ReportResolverValueType ResolveValue_CodeType(string keyFieldToken0, string keyFieldRemainder, out object value, StoreLevel storeLevel, int codeTypeIndex)
		{
			CodeType codeType = storeLevel.GetCodeTypeByIndex(codeTypeIndex);
			return ResolveValue_CodeType(codeType, keyFieldToken0, keyFieldRemainder, out value);
		}
		private static ReportResolverValueType ResolveValue_CodeType(CodeType codeType, string keyFieldToken0, string keyFieldRemainder, out object value)
		{
			// Only single-token keys resolve here. A null or empty token gives the description, as
			// "Description" does, and any key with a remainder returns None.
			if (string.IsNullOrEmpty(keyFieldRemainder))
			{
				switch (keyFieldToken0)
				{
					case null:
					case "":
					case "Description":
						value = codeType.Description;
						return ReportResolverValueType.String;
					case "CodeTypeId":
						value = codeType.CodeTypeId;
						return ReportResolverValueType.Int32;
				}
			}
			value = null;
			return ReportResolverValueType.None;
		}

		public static ReportBindingItem[] GetDataBindingItems_Code()
		{
			List<ReportBindingItem> itemList = new List<ReportBindingItem>(_dataBindingItems_Code);
			return itemList.ToArray();
		}
		/// <summary>
		/// Fetches the code by its position in the store level, then looks up its code type by
		/// CodeTypeId. Colours in the benchmark info follow the code type's HasColors flag, and a
		/// missing code type gives None with a null benchmark.
		/// </summary>
		private static ReportResolverValueType ResolveValue_Code(string keyFieldToken0, string keyFieldRemainder, out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel, int codeIndex)
		{
			Code code = storeLevel.GetCodeByIndex(codeIndex);
			CodeType codeType;
			Dictionary<int, Code> codeList;
			if (!storeLevel.FindAllCodeType(code.CodeTypeId, out codeType, out codeList))
			{
				value = null;
				benchmarkInfo = null;
				return ReportResolverValueType.None;
			}
			bool useColors = codeType.HasColors;
			return ResolveValue_Code(codeType, code, keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, useColors);
		}
		/// <summary>
		/// Both the code type and the code inside that type's dictionary must exist, or None is
		/// returned. The caller chooses whether colours go into the benchmark info.
		/// </summary>
		private static ReportResolverValueType ResolveValue_Code(int codeTypeId, int codeId, string keyFieldToken0, string keyFieldRemainder, out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel, bool useColors)
		{
			CodeType codeType;
			Dictionary<int, Code> codeList;
			if (!storeLevel.FindAllCodeType(codeTypeId, out codeType, out codeList))
			{
				value = null;
				benchmarkInfo = null;
				return ReportResolverValueType.None;
			}
			Code code;
			if (!codeList.TryGetValue(codeId, out code))
			{
				value = null;
				benchmarkInfo = null;
				return ReportResolverValueType.None;
			}
			return ResolveValue_Code(codeType, code, keyFieldToken0, keyFieldRemainder, out value, out benchmarkInfo, useColors);
		}
		private static ReportResolverValueType ResolveValue_Code(CodeType codeType, Code code, string keyFieldToken0, string keyFieldRemainder, out object value, out ReportBenchmarkInfo benchmarkInfo, bool useColors)
		{
			// On the single-token path benchmarkInfo is always built from the code, even when the
			// token is unknown and the result is None.
			if (string.IsNullOrEmpty(keyFieldRemainder))
			{
				ReportResolverValueType typeCode;
				switch (keyFieldToken0)
				{
					case null:
					case "":
					case "Value":
						// The default token, "Value", follows the code type's ValueType. Integer
						// gives IntegerValue as Int32, Double gives FloatValue as Double, and any
						// other value type gives Text as a string.
						switch (codeType.ValueType)
						{
							case FPValueType.Integer:
								value = code.IntegerValue;
								typeCode = ReportResolverValueType.Int32;
								break;
							case FPValueType.Double:
								value = code.FloatValue;
								typeCode = ReportResolverValueType.Double;
								break;
							default:
								value = code.Text;
								typeCode = ReportResolverValueType.String;
								break;
						}
						break;
					case "Code":
						value = code.CodeId;
						typeCode = ReportResolverValueType.Int32;
						break;
					case "Text":
						value = code.Text;
						typeCode = ReportResolverValueType.String;
						break;
					case "Description":
						value = code.Description;
						typeCode = ReportResolverValueType.String;
						break;
					case "CodeTypeId":
						value = code.CodeTypeId;
						typeCode = ReportResolverValueType.Int32;
						break;
					default:
						value = null;
						typeCode = ReportResolverValueType.None;
						break;
				}
				// Foreground and background colours are passed only when useColors is set and are
				// null otherwise; the code's Text goes along as well.
				benchmarkInfo = new ReportBenchmarkInfo(useColors ? code.ForegroundColor : null, useColors ? code.BackgroundColor : null, null, null, code.Text, true);
				return typeCode;
			}
			else
			{
				// Only "CodeType.x" keys are handled on the dotted path, and they return no
				// benchmark info. For example, "CodeType.CodeTypeId" resolves token "CodeTypeId"
				// on the code type as an Int32.
				benchmarkInfo = null;
				if (keyFieldToken0 == "CodeType")
				{
					string fieldToken0, fieldRemainder;
					SplitField(keyFieldRemainder, "Description", out fieldToken0, out fieldRemainder);
					return ResolveValue_CodeType(codeType, fieldToken0, fieldRemainder, out value);
				}
			}
			value = null;
			return ReportResolverValueType.None;
		}

		/// <summary>
		/// Builds six items. The three category labels come from the site parameters, and each
		/// category item carries the code type id its values are drawn from.
		/// </summary>
		private static ReportBindingItem[] GetDataBindingItemsInjuryCode(SiteParametersContext siteParams)
		{
			return new ReportBindingItem[]{
				new ReportBindingItem("NameWithoutAbbreviation", "Description", FPValueType.String, 0, (int)FPCodeTypeId.Unknown, ReportBindingReference.None),
				new ReportBindingItem("Abbreviation", "Code", FPValueType.String, 0, (int)FPCodeTypeId.Unknown, ReportBindingReference.None),
				new ReportBindingItem("Name", "Code and description", FPValueType.String, 0, (int)FPCodeTypeId.Unknown, ReportBindingReference.None),
				new ReportBindingItem("Category1", siteParams.InjuryCodeCategory1Name, FPValueType.String, 0, (int)FPCodeTypeId.InjuryBodyRegion, ReportBindingReference.None),
				new ReportBindingItem("Category2", siteParams.InjuryCodeCategory2Name, FPValueType.String, 0, (int)FPCodeTypeId.InjuryBodySite, ReportBindingReference.None),
				new ReportBindingItem("Category3", siteParams.InjuryCodeCategory3Name, FPValueType.String, 0, (int)FPCodeTypeId.InjuryBodyRegionSpecific, ReportBindingReference.None)
			};
		}
		/// <summary>
		/// The child category items are prefixed "Category1." to "Category3.", the tokens
		/// ResolveValue_InjuryCode routes to codes. Their display names start with the site's
		/// category name and a space.
		/// </summary>
		public static ReportBindingItem[] GetDataBindingItems_InjuryCode(SiteParametersContext siteParams)
		{
			List<ReportBindingItem> itemList = new List<ReportBindingItem>(GetDataBindingItemsInjuryCode(siteParams));
			AppendChildDataBindingItems(itemList, GetDataBindingItems_MedicalEventCategory1(), "Category1.", siteParams.InjuryCodeCategory1Name + " ", null);
			AppendChildDataBindingItems(itemList, GetDataBindingItems_MedicalEventCategory2(), "Category2.", siteParams.InjuryCodeCategory2Name + " ", null);
			AppendChildDataBindingItems(itemList, GetDataBindingItems_MedicalEventCategory3(), "Category3.", siteParams.InjuryCodeCategory3Name + " ", null);
			return itemList.ToArray();
		}
		/// <summary>
		/// Looks the injury code up by id and returns None if it is absent. benchmarkInfo stays
		/// null unless a category key is passed on to ResolveValue_Code.
		/// </summary>
		private static ReportResolverValueType ResolveValue_InjuryCode(string keyFieldToken0, string keyFieldRemainder, int id, out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel)
		{
			benchmarkInfo = null;
			InjuryCode code;
			if (!storeLevel.InjuryCodes.TryGetValue(id, out code))
			{
				value = null;
				return ReportResolverValueType.None;
			}
			// A null or empty token is not matched here, unlike in the code resolvers. It falls
			// through to the category switch and ends as None.
			if (string.IsNullOrEmpty(keyFieldRemainder))
			{
				switch (keyFieldToken0)
				{
					case "InjuryCodeId":
						value = code.InjuryCodeId;
						return ReportResolverValueType.Int32;
					case "NameWithoutAbbreviation":
						//{CODE}:{SPACE}
						if (code.Name.StartsWith(code.Abbreviation + ":", StringComparison.OrdinalIgnoreCase))
						{
							value = code.Name.Substring(code.Abbreviation.Length + 1).TrimStart();
						}
						else
						{
							value = code.Name;
						}
						return ReportResolverValueType.String;
					case "Abbreviation":
						value = code.Abbreviation;
						return ReportResolverValueType.String;
					case "Name":
						value = code.Name;
						return ReportResolverValueType.String;
				}
			}
			// Unknown is the "no category matched" marker: codeType keeps this value only
			// when keyFieldToken0 is not Category1, Category2 or Category3, and the check after
			// the switch then falls through to None.
			FPCodeTypeId codeType = FPCodeTypeId.Unknown;
			int codeId = (int)FPCodeTypeId.Unknown;
			// Category tokens are matched whether or not a remainder exists. "Category1" alone has
			// an empty remainder, which SplitField turns into "Value", the code's value.
			// "Category2.Description" gives that code's description.
			switch (keyFieldToken0)
			{
				case "Category1":
					codeType = FPCodeTypeId.InjuryBodyRegion;
					codeId = code.Category1;
					break;
				case "Category2":
					codeType = FPCodeTypeId.InjuryBodySite;
					codeId = code.Category2;
					break;
				case "Category3":
					codeType = FPCodeTypeId.InjuryBodyRegionSpecific;
					codeId = code.Category3;
					break;
			}
			if (codeType != FPCodeTypeId.Unknown)
			{
				string fieldToken0, fieldRemainder;
				SplitField(keyFieldRemainder, "Value", out fieldToken0, out fieldRemainder);
				// Passing false leaves colours out of the benchmark info for category codes.
				return ResolveValue_Code((int)codeType, codeId, fieldToken0, fieldRemainder, out value, out benchmarkInfo, storeLevel, false);
			}

			value = null;
			return ReportResolverValueType.None;
		}
		/// <summary>
		/// Joins an injury code with a laterality code. A single empty or "Name" token gives the
		/// injury code's name. "InjuryCode.x" resolves into the injury code, and "Laterality.x"
		/// resolves a laterality code using useCodeColors. A bare "InjuryCode" or "Laterality"
		/// without a dot matches nothing and returns None.
		/// </summary>
		private static ReportResolverValueType ResolveValue_InjuryCodePicker(string keyFieldToken0, string keyFieldRemainder, int injuryCodeId, int lateralityId, out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel, bool useCodeColors)
		{
			if (string.IsNullOrEmpty(keyFieldRemainder))
			{
				switch (keyFieldToken0)
				{
					case null:
					case "":
					case "Name":
						ReportResolverValueType rvtName = ResolveValue_InjuryCode("Name", string.Empty, injuryCodeId, out value, out benchmarkInfo, storeLevel);
						if (rvtName != ReportResolverValueType.None)
							return rvtName;
						break;
				}
			}
			else
			{
				switch (keyFieldToken0)
				{
					case "InjuryCode":
						{
							string fieldToken0, fieldRemainder;
							SplitField(keyFieldRemainder, "Name", out fieldToken0, out fieldRemainder);
							ReportResolverValueType rvtCode = ResolveValue_InjuryCode(fieldToken0, fieldRemainder, injuryCodeId, out value, out benchmarkInfo, storeLevel);
							if (rvtCode != ReportResolverValueType.None)
								return rvtCode;
						}
						break;
					case "Laterality":
						{
							string fieldToken0, fieldRemainder;
							SplitField(keyFieldRemainder, "Value", out fieldToken0, out fieldRemainder);
							ReportResolverValueType rvtLaterality = ResolveValue_Code((int)FPCodeTypeId.InjuryLaterality, lateralityId, fieldToken0, fieldRemainder, out value, out benchmarkInfo, storeLevel, useCodeColors);
							if (rvtLaterality != ReportResolverValueType.None)
								return rvtLaterality;
						}
						break;
				}
			}
			// Resets the outputs on every fall-through. A laterality lookup that returned None can
			// still have set benchmark info, since ResolveValue_Code builds it for unknown single
			// tokens.
			benchmarkInfo = null;
			value = null;
			return ReportResolverValueType.None;
		}

		public static ReportBindingItem[] GetDataBindingItems_GroupEntity()
		{
			List<ReportBindingItem> itemList = new List<ReportBindingItem>(_dataBindingItems_GroupEntity);
			return itemList.ToArray();
		}
		/// <summary>
		/// Resolves against every group in the store level's AllGroups dictionary.
		/// </summary>
		private static ReportResolverValueType ResolveValue_GroupEntity(string keyField, int id, out object value, StoreLevel storeLevel)
		{
			Dictionary<int, Group> groupDictionary = storeLevel.AllGroups;
			return ResolveValue_GroupEntity(keyField, groupDictionary, id, out value);
		}
		/// <summary>
		/// keyField is used as one token and is not split. "ConsultationGroup", "Group" and
		/// "GroupId" all give the id, and boolean flags come back as Int32 1 or 0. An unknown group
		/// id or key gives None.
		/// </summary>
		private static ReportResolverValueType ResolveValue_GroupEntity(string keyField, Dictionary<int, Group> groupDictionary, int groupId, out object value)
		{
			Group group;
			if (groupDictionary.TryGetValue(groupId, out group))
			{
				switch (keyField)
				{
					case "ConsultationGroup":
					case "Group":
					case "GroupId":
						value = group.GroupId;
						return ReportResolverValueType.Int32;
					case "Name":
					case "Description":
						value = group.Name;
						return ReportResolverValueType.String;
					case "CreatorId":
						value = group.CreatorId;
						return ReportResolverValueType.Int32;
					case "DateCreatedUTC":
						value = group.DateCreatedUTC;
						return ReportResolverValueType.DateTime;
					case "DateCutOffCentral":
						value = group.DateCutOffCentral;
						return ReportResolverValueType.DateTime;
					case "DateEndCentral":
						value = group.DateEndCentral;
						return ReportResolverValueType.DateTime;
					case "DateModifiedUTC":
						value = group.DateModifiedUTC;
						return ReportResolverValueType.DateTime;
					case "DateStartCentral":
						value = group.DateStartCentral;
						return ReportResolverValueType.DateTime;
					case "GroupType":
						value = group.GroupType;
						return ReportResolverValueType.Int32;
					case "IsActive":
						value = group.IsActive ? 1 : 0;
						return ReportResolverValueType.Int32;
					case "IsPrivate":
						value = group.IsPrivate ? 1 : 0;
						return ReportResolverValueType.Int32;
					case "IsVisibleOnlyToMembers":
						value = group.IsVisibleOnlyToMembers ? 1 : 0;
						return ReportResolverValueType.Int32;
					case "IsVisibleToAthletes":
						value = group.IsVisibleToAthletes ? 1 : 0;
						return ReportResolverValueType.Int32;
					case "LevelId":
						value = group.LevelId;
						return ReportResolverValueType.Int32;
					case "Location":
						value = group.Location;
						return ReportResolverValueType.String;
					case "ModifiedById":
						value = group.ModifiedById;
						return ReportResolverValueType.Int32;
					case "ParentGroupId":
						value = group.ParentGroupId;
						return ReportResolverValueType.Int32;
					case "RegionId":
						value = group.RegionId;
						return ReportResolverValueType.Int32;
				}
			}
			value = null;
			return ReportResolverValueType.None;
		}

		public static ReportBindingItem[] GetDataBindingItems_TournamentType()
		{
			List<ReportBindingItem> itemList = new List<ReportBindingItem>(_dataBindingItems_TournamentType);
			return itemList.ToArray();
		}
		/// <summary>
		/// Finds the tournament type by id instead of by index, and returns None when none is
		/// found.
		/// </summary>
		private static ReportResolverValueType ResolveValue_AllTournamentType(string keyFieldToken0, string keyFieldRemainder, int tournamentTypeId, out object value, StoreLevel storeLevel)
		{
			TournamentType tournamentType = storeLevel.FindAllTournamentType(tournamentTypeId);
			if (tournamentType == null)
			{
				value = null;
				return ReportResolverValueType.None;
			}
			return ResolveValue_TournamentType(keyFieldToken0, keyFieldRemainder, tournamentType, out value, storeLevel);
		}
		private static ReportResolverValueType ResolveValue_TournamentType(string keyFieldToken0, string keyFieldRemainder, out object value, StoreLevel storeLevel, int index)
		{
			TournamentType tournamentType = storeLevel.GetTournamentTypeByIndex(index);
			return ResolveValue_TournamentType(keyFieldToken0, keyFieldRemainder, tournamentType, out value, storeLevel);
		}
		/// <summary>
		/// Only single tokens resolve. Colours come back as Int32, and any dotted key gives None.
		/// </summary>
		private static ReportResolverValueType ResolveValue_TournamentType(string keyFieldToken0, string keyFieldRemainder, TournamentType tournamentType, out object value, StoreLevel storeLevel)
		{
			if (string.IsNullOrEmpty(keyFieldRemainder))
			{
				switch (keyFieldToken0)
				{
					case "TournamentTypeId":
						value = tournamentType.TournamentTypeId;
						return ReportResolverValueType.Int32;
					case "Description":
					case "Name":
						value = tournamentType.Name;
						return ReportResolverValueType.String;
					case "Color":
						value = tournamentType.Color;
						return ReportResolverValueType.Int32;
					case "Color2":
						value = tournamentType.Color2;
						return ReportResolverValueType.Int32;
					case "ForeColor":
						value = tournamentType.ForeColor;
						return ReportResolverValueType.Int32;
					case "ForeColor2":
						value = tournamentType.ForeColor2;
						return ReportResolverValueType.Int32;
					case "WildcardApplicationCutoffDays":
						value = tournamentType.WildcardApplicationCutoffDays;
						return ReportResolverValueType.Int32;
				}
			}
			value = null;
			return ReportResolverValueType.None;
		}

		/// <summary>
		/// Tournament type items are appended under the "TournamentType." prefix, which is the
		/// dotted key ResolveValue_Tournament handles.
		/// </summary>
		public static ReportBindingItem[] GetDataBindingItems_Tournament()
		{
			List<ReportBindingItem> itemList = new List<ReportBindingItem>(_dataBindingItems_Tournament);
			AppendChildDataBindingItems(itemList, GetDataBindingItems_TournamentType(), "TournamentType.", "Tournament type ", null);
			return itemList.ToArray();
		}
		/// <summary>
		/// Finds the tournament by id and returns None when none is found.
		/// </summary>
		private static ReportResolverValueType ResolveValue_AllTournament(string keyFieldToken0, string keyFieldRemainder, int tournamentId, out object value, StoreLevel storeLevel)
		{
			Tournament tournament = storeLevel.FindAllTournament(tournamentId);
			if (tournament == null)
			{
				value = null;
				return ReportResolverValueType.None;
			}
			return ResolveValue_Tournament(keyFieldToken0, keyFieldRemainder, tournament, out value, storeLevel);
		}
		private static ReportResolverValueType ResolveValue_Tournament(string keyFieldToken0, string keyFieldRemainder, out object value, StoreLevel storeLevel, int index)
		{
			Tournament tournament = storeLevel.GetTournamentByIndex(index);
			return ResolveValue_Tournament(keyFieldToken0, keyFieldRemainder, tournament, out value, storeLevel);
		}
		private static ReportResolverValueType ResolveValue_Tournament(string keyFieldToken0, string keyFieldRemainder, Tournament tournament, out object value, StoreLevel storeLevel)
		{
			if (string.IsNullOrEmpty(keyFieldRemainder))
			{
				switch (keyFieldToken0)
				{
					case "TournamentId":
						value = tournament.TournamentId;
						return ReportResolverValueType.Int32;
					case "Description":
					case "Name":
						value = tournament.Name;
						return ReportResolverValueType.String;
					// These tokens read from the tournament's type, looked up by TournamentTypeId,
					// so they give None when that type is not in the store level.
					case "TypeName":
						return ResolveValue_AllTournamentType("Name", "", tournament.TournamentTypeId, out value, storeLevel);
					case "Color":
						return ResolveValue_AllTournamentType("Color", "", tournament.TournamentTypeId, out value, storeLevel);
					case "Color2":
						return ResolveValue_AllTournamentType("Color2", "", tournament.TournamentTypeId, out value, storeLevel);
					case "ForeColor":
						return ResolveValue_AllTournamentType("ForeColor", "", tournament.TournamentTypeId, out value, storeLevel);
					case "ForeColor2":
						return ResolveValue_AllTournamentType("ForeColor2", "", tournament.TournamentTypeId, out value, storeLevel);
					case "TournamentTypeId":
						value = tournament.TournamentTypeId;
						return ReportResolverValueType.Int32;
					case "DateStart":
						value = tournament.DateStart;
						return ReportResolverValueType.DateTime;
					case "DateEnd":
						value = tournament.DateEnd;
						return ReportResolverValueType.DateTime;
				}
			}
			else
			{
				// "TournamentType.x" resolves x on the tournament's type, for example
				// "TournamentType.Color" gives the type's Color as an Int32. Any other dotted key
				// gives None.
				if (keyFieldToken0 == "TournamentType")
				{
					string fieldToken0, fieldRemainder;
					SplitField(keyFieldRemainder, "Description", out fieldToken0, out fieldRemainder);
					return ResolveValue_AllTournamentType(fieldToken0, fieldRemainder, tournament.TournamentTypeId, out value, storeLevel);
				}
			}
			value = null;
			return ReportResolverValueType.None;
		}

		public static ReportBindingItem[] GetDataBindingItems_ConversationLayout()
		{
			List<ReportBindingItem> itemList = new List<ReportBindingItem>(_dataBindingItems_ConversationLayout);
			return itemList.ToArray();
		}
		private static ReportResolverValueType ResolveValue_ConversationLayout(string keyFieldToken0, string keyFieldRemainder, out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel, int index)
		{
			return ResolveValue_ConversationLayout(keyFieldToken0, keyFieldRemainder, storeLevel.GetConversationLayoutByIndex(index), out value, out benchmarkInfo, storeLevel);
		}
		/// <summary>
		/// Only single tokens resolve here; benchmarkInfo is always null.
		/// </summary>
		private static ReportResolverValueType ResolveValue_ConversationLayout(string keyFieldToken0, string keyFieldRemainder, ConversationLayout conversationLayout, out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel)
		{
			benchmarkInfo = null;
			if (string.IsNullOrEmpty(keyFieldRemainder))
			{
				switch (keyFieldToken0)
				{
					case "ConversationLayoutId":
						value = conversationLayout.Id;
						return ReportResolverValueType.Int32;
					case "Title":
						value = conversationLayout.Title;
						return ReportResolverValueType.String;
					case "SortOrder":
						value = conversationLayout.SortOrder;
						return ReportResolverValueType.Int32;
					case "FilterTitle":
						value = conversationLayout.FilterTitle;
						return ReportResolverValueType.String;
					case "RatingCodeTypeId":
						value = conversationLayout.RatingCodeTypeId;
						return ReportResolverValueType.Int32;
					case "RatingCodeTypeId2":
						value = conversationLayout.RatingCodeTypeId2;
						return ReportResolverValueType.Int32;
					case "TriggerCodeTypeId":
						value = conversationLayout.TriggerCodeTypeId;
						return ReportResolverValueType.Int32;
					case "TriggerCodeTypeId2":
						value = conversationLayout.TriggerCodeTypeId2;
						return ReportResolverValueType.Int32;
				}
			}
			value = null;
			return ReportResolverValueType.None;
		}

		/// <summary>
		/// Items are added in a fixed order: the base items, then the sub-entity id item followed
		/// by conversation layout items under "SubEntity.", then the entity id item followed by
		/// match items under "Match.". Each child group is tagged with a reference to its
		/// Conversation breakdown kind.
		/// </summary>
		public static ReportBindingItem[] GetDataBindingItems_Conversation(SiteParametersContext siteParams, Sport sport)
		{
			List<ReportBindingItem> itemList = new List<ReportBindingItem>(_dataBindingItems_Conversation);

			var conversationLayoutDataBindingItems = GetDataBindingItems_ConversationLayout();
			itemList.Add(_dataBindingItem_Conversation_SubEntityId);
			AppendChildDataBindingItems(itemList, conversationLayoutDataBindingItems, "SubEntity.", "Sub-entity ", new ReportBindingReference(ReportBreakdownType.Conversation, (int)ConversationBreakdownType.SubEntity));
			var matchDataBindingItems = GetDataBindingItems_Match(siteParams, sport);
			itemList.Add(_dataBindingItem_Conversation_EntityId);
			AppendChildDataBindingItems(itemList, matchDataBindingItems, "Match.", "Match ", new ReportBindingReference(ReportBreakdownType.Conversation, (int)ConversationBreakdownType.EntityId));

			return itemList.ToArray();
		}
		private static ReportResolverValueType ResolveValue_Conversation(string keyFieldToken0, string keyFieldRemainder, out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel, int index)
		{
			return ResolveValue_Conversation(keyFieldToken0, keyFieldRemainder, storeLevel.GetConversationByIndex(index), out value, out benchmarkInfo, storeLevel);
		}
		private static ReportResolverValueType ResolveValue_Conversation(string keyFieldToken0, string keyFieldRemainder, Conversation conversation, out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel)
		{
			benchmarkInfo = null;
			// A bare "SubEntity" returns only the sub-entity id. With a remainder it falls to the
			// switch below and resolves fields of the conversation layout.
			if (string.IsNullOrEmpty(keyFieldRemainder))
			{
				switch (keyFieldToken0)
				{
					case "ConversationId":
						value = conversation.Id;
						return ReportResolverValueType.Int32;
					case "Text":
						value = conversation.Text;
						return ReportResolverValueType.String;
					case "EntityTypeId":
						value = conversation.EntityType;
						return ReportResolverValueType.Int32;
					case "EntityId":
						value = conversation.EntityId;
						return ReportResolverValueType.Int32;
					case "DateCreatedUtc":
						value = conversation.DateCreatedUtc;
						return ReportResolverValueType.DateTime;
					case "DateModifiedUtc":
						value = conversation.DateModifiedUtc;
						return ReportResolverValueType.DateTime;
					case "SubEntity":
						value = conversation.SubEntityId;
						return ReportResolverValueType.Int32;
				}
			}
			// Reached when the key has a remainder, or when a single token matched nothing above.
			switch (keyFieldToken0)
			{
				case "SubEntity":
					{
						// The layout is looked up by the conversation's SubEntityId, and None is
						// returned if no layout has that id.
						ConversationLayout conversationLayout = storeLevel.FindAllConversationLayout(conversation.SubEntityId);
						if (conversationLayout == null)
						{
							value = null;
							return ReportResolverValueType.None;
						}
						string fieldToken0, fieldRemainder;
						SplitField(keyFieldRemainder, "Title", out fieldToken0, out fieldRemainder);
						return ResolveValue_ConversationLayout(fieldToken0, fieldRemainder, conversationLayout, out value, out benchmarkInfo, storeLevel);
					}
				case "Match":
					// Only conversations whose EntityType is 100 resolve match fields; every other
					// entity type gives None.
					if (conversation.EntityType == 100)
					{
						Match match;
						IList<StatsSummaryCricket> matchStatsSummaryCricketList;
						IList<SummarySecs> matchStatsSummarySecondsList;
						// FindAllMatch also supplies the match's cricket and seconds summary
						// lists, which are passed through to ResolveValue_Match.
						if (storeLevel.FindAllMatch(conversation.EntityId, out match, out matchStatsSummaryCricketList, out matchStatsSummarySecondsList))
						{
							string fieldToken0, fieldRemainder;
							// A bare "Match" key has an empty remainder, so ResolveValue_Match
							// gets an empty token and an empty remainder.
							SplitField(keyFieldRemainder, "", out fieldToken0, out fieldRemainder);
							return ResolveValue_Match(fieldToken0, fieldRemainder, out value, out benchmarkInfo, storeLevel, match, matchStatsSummaryCricketList, matchStatsSummarySecondsList, null);
						}
					}
					break;
			}
			value = null;
			return ReportResolverValueType.None;
		}

		/// <summary>
		/// Appends person items, role type code items and conversation thread items under
		/// "Person.", "RoleType." and "Thread.". Each group is tagged with its
		/// ConversationThreadRole breakdown reference.
		/// </summary>
		public static ReportBindingItem[] GetDataBindingItems_ConversationThreadRole(SiteParametersContext siteParams, Sport sport)
		{
			List<ReportBindingItem> itemList = new List<ReportBindingItem>(_dataBindingItems_ConversationThreadRole);

			var itemListPerson = GetDataBindingItems_Person(siteParams, sport);
			AppendChildDataBindingItems(itemList, itemListPerson, "Person.", "Person ", new ReportBindingReference(ReportBreakdownType.ConversationThreadRole, (int)ConversationThreadRoleBreakdownType.Person));
			var itemListRoleType = GetDataBindingItems_Code();
			AppendChildDataBindingItems(itemList, itemListRoleType, "RoleType.", "Role Type ", new ReportBindingReference(ReportBreakdownType.ConversationThreadRole, (int)ConversationThreadRoleBreakdownType.RoleType));
			var itemListThread = GetDataBindingItems_ConversationThread(siteParams, sport);
			AppendChildDataBindingItems(itemList, itemListThread, "Thread.", "Thread ", new ReportBindingReference(ReportBreakdownType.ConversationThreadRole, (int)ConversationThreadRoleBreakdownType.ThreadId));

			return itemList.ToArray();
		}
		/// <summary>
		/// Fetches the thread role by its position in the store level and resolves it with the
		/// overload that takes the entity.
		/// </summary>
		private static ReportResolverValueType ResolveValue_ConversationThreadRole(string keyFieldToken0, string keyFieldRemainder, out object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel, int index)
		{
			return ResolveValue_ConversationThreadRole(keyFieldToken0, keyFieldRemainder, storeLevel.GetConversationThreadRoleByIndex(index), out value, out benchmarkInfo, storeLevel);
		}
	}

	#endregion
}
