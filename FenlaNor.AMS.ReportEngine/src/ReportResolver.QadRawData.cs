/*
 * Builds the lists of bindable report fields for schedule items and for person programs, weeks and
 * sessions, and resolves values for the first three of these record kinds. Each
 * GetDataBindingItems_ method copies a static base list, adds items that depend on site settings,
 * then appends the person field set under "Person.", "Creator." and "Modifier." prefixes, each
 * tied to the record's own reference for that person. The ResolveValue_ methods fetch the record
 * by index from the StoreLevel and return plain fields when the key has no remainder. Otherwise
 * they look up the referenced person and hand the rest of the key to ResolveValue_Person. Keys
 * they do not recognise give a null value with ReportResolverValueType.None. A helper also parses
 * "#RGB" and "#RRGGBB" color strings into opaque ARGB integers.
 */
#region Using directives

using System;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using DalneTor;
using DalneTor.Core;
using DalneTor.Metadata;

using FenlaNor.AMS;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using FenlaNor.AMS.Expressions;

#endregion

namespace FenlaNor.AMS.ReportEngine
{
	public sealed partial class ReportResolver : IReportResolver
	{
		#region ScheduleItem

		private static ReportBindingItem[] GetDataBindingItems_ScheduleItem(SiteParametersContext siteParams, Sport sport)
		{
			// Copying into a new list lets the site-dependent items below be added without
			// changing the shared base collection, so each call starts from the same base items.
			List<ReportBindingItem> items = new List<ReportBindingItem>(_dataBindingItems_ScheduleItem);

			// The importance rating is offered only on sites that enable it. Its code type comes
			// from the site parameters, so lookups against it use that site's codes.
			if (siteParams.SiteSupportsTournamentImportanceRating)
			{
				items.Add(new ReportBindingItem(
					"ImportanceRating",
					"Importance Rating",
					FPValueType.Integer, 0,
					siteParams.TournamentImportanceRatingCodeType,
					new ReportBindingReference(ReportBreakdownType.ScheduleItem, 5)));
			}

			// Tournament fields are offered only on sites that support tournaments. Their labels
			// use the site's own tournament literal, so a literal of "Event" gives labels such as
			// "Event name" and "Event type Id".
			if (siteParams.SiteSupportsTournaments)
			{
				// The TournamentId item comes from a separate helper, but it is built the same way
				// as the three items that follow and shares their reference pair.
				items.Add(GetDataBindingItem_ScheduleItem_TournamentId(siteParams.TournamentLiteralUL));
				items.Add(new ReportBindingItem(
					"TournamentName",
					siteParams.TournamentLiteralUL + " name",
					FPValueType.String, 0,
					FP.UnknownId,
					new ReportBindingReference(ReportBreakdownType.ScheduleItem, 5, 10)));
				items.Add(new ReportBindingItem(
					"TournamentTypeId",
					siteParams.TournamentLiteralUL + " type Id",
					FPValueType.Integer, 0,
					FP.UnknownId,
					new ReportBindingReference(ReportBreakdownType.ScheduleItem, 5, 10)));
				items.Add(new ReportBindingItem(
					"TournamentTypeName",
					siteParams.TournamentLiteralUL + " type name",
					FPValueType.String, 0,
					FP.UnknownId,
					new ReportBindingReference(ReportBreakdownType.ScheduleItem, 5, 10)));

				// Because this check is nested, State appears only when a site supports both
				// tournaments and venue location.
				if (siteParams.SiteSupportsTournamentVenueLocation)
				{
					items.Add(new ReportBindingItem(
						"State",
						"State",
						FPValueType.String, 0,
						FP.UnknownId,
						new ReportBindingReference(ReportBreakdownType.ScheduleItem, 17)));
				}

				// The four win and loss counters are likewise offered only when a site supports
				// both tournaments and wins and losses. Each counter carries its own schedule-item
				// reference.
				if (siteParams.SiteSupportsTournamentWinsLosses)
				{
					items.Add(new ReportBindingItem(
						"SinglesWins",
						"Singles wins",
						FPValueType.Integer, 0,
						FP.UnknownId,
						new ReportBindingReference(ReportBreakdownType.ScheduleItem, 6)));
					items.Add(new ReportBindingItem(
						"SinglesLosses",
						"Singles losses",
						FPValueType.Integer, 0,
						FP.UnknownId,
						new ReportBindingReference(ReportBreakdownType.ScheduleItem, 7)));
					items.Add(new ReportBindingItem(
						"DoublesWins",
						"Doubles wins",
						FPValueType.Integer, 0,
						FP.UnknownId,
						new ReportBindingReference(ReportBreakdownType.ScheduleItem, 8)));
					items.Add(new ReportBindingItem(
						"DoublesLosses",
						"Doubles losses",
						FPValueType.Integer, 0,
						FP.UnknownId,
						new ReportBindingReference(ReportBreakdownType.ScheduleItem, 9)));
				}
			}

			// The person field set is built once and reused for all three person roles below, so
			// every role exposes the same person fields.
			ReportBindingItem[] personBindingItems = GetDataBindingItems_Person(siteParams, sport);
			// Age-at-time fields depend on the person's date of birth and the schedule-item record.
			// The same refs array is shared by all five items.
			ReportBindingReference[] refs = new ReportBindingReference[]
			{
				new ReportBindingReference(ReportBreakdownType.Person, 14),
				new ReportBindingReference(ReportBreakdownType.ScheduleItem, 3),
			};
			// These age fields are kept apart from the person set because they need the schedule
			// item's date. They are appended only here, after the general person fields for each
			// role.
			ReportBindingItem[] additionalPersonBindingItems = new ReportBindingItem[]
			{
				new ReportBindingItem(
					"AgeOnScheduleItemDate",
					"Age at time (years)",
					FPValueType.Integer, 0,
					FP.UnknownId,
					refs),
				new ReportBindingItem(
					"AgeOnScheduleItemDateDays",
					"Age at time (days into year)",
					FPValueType.Integer, 0,
					FP.UnknownId,
					refs),
				new ReportBindingItem(
					"AgeOnScheduleItemDateYearsAndDays",
					"Age at time (years and days)",
					FPValueType.String, 0,
					FP.UnknownId,
					refs),
				new ReportBindingItem(
					"AgeOnScheduleItemDateYearsFraction",
					"Age at time (years fraction)",
					FPValueType.Double, 0,
					FP.UnknownId,
					refs),
				new ReportBindingItem(
					"AgeOnScheduleItemDateAfterCutOff",
					"Age after birthday in schedule item year",
					FPValueType.Integer, 0,
					FP.UnknownId,
					refs),
			};

			// For each role, the id item comes first, followed by that role's child items. The
			// reference passed to AppendChildDataBindingItems is the schedule-item reference
			// holding that role's person id: 1 for the person, 11 for the creator and 13 for the
			// modifier.
			items.Add(_dataBindingItem_ScheduleItem_PersonId);
			// The "Person." name prefix matches the "Person" first token, which
			// ResolveValue_ScheduleItem uses to send the rest of a key to the person resolver.
			AppendChildDataBindingItems(items, personBindingItems, "Person.", "Person ", new ReportBindingReference(ReportBreakdownType.ScheduleItem, 1));
			AppendChildDataBindingItems(items, additionalPersonBindingItems, "Person.", "Person ", new ReportBindingReference(ReportBreakdownType.ScheduleItem, 1));
			// The creator role reuses the same person and age items, tied to schedule-item
			// reference 11 instead of 1.
			items.Add(_dataBindingItem_ScheduleItem_CreatorId);
			AppendChildDataBindingItems(items, personBindingItems, "Creator.", "Creator ", new ReportBindingReference(ReportBreakdownType.ScheduleItem, 11));
			AppendChildDataBindingItems(items, additionalPersonBindingItems, "Creator.", "Creator ", new ReportBindingReference(ReportBreakdownType.ScheduleItem, 11));
			// The modifier role follows the same pattern, using schedule-item reference 13.
			items.Add(_dataBindingItem_ScheduleItem_ModifierId);
			AppendChildDataBindingItems(items, personBindingItems, "Modifier.", "Modifier ", new ReportBindingReference(ReportBreakdownType.ScheduleItem, 13));
			AppendChildDataBindingItems(items, additionalPersonBindingItems, "Modifier.", "Modifier ", new ReportBindingReference(ReportBreakdownType.ScheduleItem, 13));

			return items.ToArray();
		}

		/// <summary>
		/// The TournamentId item is declared with the String value type, although the other
		/// id-style items in this file use Integer.
		/// </summary>
		private static ReportBindingItem GetDataBindingItem_ScheduleItem_TournamentId(string tournamentLiteralUL)
		{
			return new ReportBindingItem(
				"TournamentId",
				tournamentLiteralUL + " Id",
				FPValueType.String, 0,
				FP.UnknownId,
				new ReportBindingReference(ReportBreakdownType.ScheduleItem, 5, 10));
		}

		/// <summary>
		/// Resolves one field of the schedule item at scheduleItemIndex. An empty keyFieldRemainder
		/// selects a direct field by keyFieldToken0. A non-empty remainder with Person, Creator or
		/// Modifier as the first token resolves a field of that person. Every other combination
		/// returns None with a null value.
		/// </summary>
		private static ReportResolverValueType ResolveValue_ScheduleItem(
			string keyFieldToken0,
			string keyFieldRemainder,
			out object value,
			out ReportBenchmarkInfo benchmarkInfo,
			StoreLevel storeLevel,
			int scheduleItemIndex)
		{
			// The out parameter must be assigned on every path. Only the person branch can replace
			// this null, through ResolveValue_Person.
			benchmarkInfo = null;
			PersonScheduleItem scheduleItem = storeLevel.GetScheduleItemByIndex(scheduleItemIndex);

			// With no remainder, a bare "Person", "Creator" or "Modifier" key returns the person's
			// id rather than any field of that person.
			if (string.IsNullOrEmpty(keyFieldRemainder))
			{
				switch (keyFieldToken0)
				{
					case "ScheduleItem":
						value = scheduleItem.PersonScheduleItemId;
						return ReportResolverValueType.Int32;
					case "Person":
						value = scheduleItem.PersonId;
						return ReportResolverValueType.Int32;
					case "Creator":
						value = scheduleItem.CreatedById;
						return ReportResolverValueType.Int32;
					case "Modifier":
						value = scheduleItem.ModifiedById;
						return ReportResolverValueType.Int32;
					case "Type":
						// Type is stored as an int and cast to the enum only to get its name. An
						// int with no matching enum member turns into its number as text.
						value = ((PersonScheduleItemType)scheduleItem.Type).ToString();
						return ReportResolverValueType.String;
					case "DateStart":
						value = scheduleItem.DateStart;
						return ReportResolverValueType.DateTime;
					case "DateEnd":
						value = scheduleItem.DateEnd;
						return ReportResolverValueType.DateTime;
					case "DateCreatedUTC":
						value = scheduleItem.DateCreatedUTC;
						return ReportResolverValueType.DateTime;
					case "ImportanceRating":
						value = scheduleItem.ImportanceRating;
						return ReportResolverValueType.Int32;
					case "Name":
						value = scheduleItem.Name;
						return ReportResolverValueType.String;
					case "Location":
						value = scheduleItem.Location;
						return ReportResolverValueType.String;
					case "Notes":
						value = scheduleItem.Notes;
						return ReportResolverValueType.String;
					case "State":
						value = scheduleItem.State;
						return ReportResolverValueType.String;
					case "SinglesWins":
						value = scheduleItem.SinglesWins;
						return ReportResolverValueType.Int32;
					case "SinglesLosses":
						value = scheduleItem.SinglesLosses;
						return ReportResolverValueType.Int32;
					case "DoublesWins":
						value = scheduleItem.DoublesWins;
						return ReportResolverValueType.Int32;
					case "DoublesLosses":
						value = scheduleItem.DoublesLosses;
						return ReportResolverValueType.Int32;
					// Tournament fields apply only to tournament-type items. For those, Value1
					// holds the value passed to ResolveValue_AllTournament as the tournament key.
					// The field name is mapped to the tournament resolver's own key, so
					// "TournamentName" becomes "Name" and "TournamentTypeName" becomes "TypeName".
					case "TournamentId":
						{
							if (scheduleItem.Type == (int)PersonScheduleItemType.Tournament)
							{
								return ResolveValue_AllTournament(
									"TournamentId",
									"",
									scheduleItem.Value1,
									out value,
									storeLevel);
							}
							else
							{
								// A schedule item of any other type has no tournament, so this
								// branch and the three branches like it return None.
								value = null;
								return ReportResolverValueType.None;
							}
						}
					case "TournamentName":
						{
							if (scheduleItem.Type == (int)PersonScheduleItemType.Tournament)
							{
								return ResolveValue_AllTournament(
									"Name",
									"",
									scheduleItem.Value1,
									out value,
									storeLevel);
							}
							else
							{
								value = null;
								return ReportResolverValueType.None;
							}
						}
					case "TournamentTypeId":
						{
							if (scheduleItem.Type == (int)PersonScheduleItemType.Tournament)
							{
								return ResolveValue_AllTournament(
									"TournamentTypeId",
									"",
									scheduleItem.Value1,
									out value,
									storeLevel);
							}
							else
							{
								value = null;
								return ReportResolverValueType.None;
							}
						}
					case "TournamentTypeName":
						{
							if (scheduleItem.Type == (int)PersonScheduleItemType.Tournament)
							{
								return ResolveValue_AllTournament(
									"TypeName",
									"",
									scheduleItem.Value1,
									out value,
									storeLevel);
							}
							else
							{
								value = null;
								return ReportResolverValueType.None;
							}
						}
					// Value1 is read according to the item type. For Normal items it is a code in
					// code type 174, and the color comes from that code. For tournament items it
					// is passed to the tournament resolver. Any other type, or a failed code
					// lookup, ends in None.
					case "Color":
						{
							switch (scheduleItem.Type)
							{
								case (int)PersonScheduleItemType.Normal:
									{
										CodeType codeType;
										Dictionary<int, Code> codes;
										Code code;
										// Both the code type and the code must be found before the
										// color is read. If either lookup fails, the code falls
										// through to the break and then to the None result below
										// the switch.
										if (storeLevel.FindAllCodeType(174, out codeType, out codes) &&
											codes.TryGetValue(scheduleItem.Value1, out code))
										{
											value = code.BackgroundColor;
											return ReportResolverValueType.Int32;
										}
									}
									break;
								case (int)PersonScheduleItemType.Tournament:
									{
										return ResolveValue_AllTournament(
											"Color",
											"",
											scheduleItem.Value1,
											out value,
											storeLevel);
									}
							}

							value = null;
							return ReportResolverValueType.None;
						}
					// Color2 follows the same steps as Color but reads the code's selected
					// background color.
					case "Color2":
						{
							switch (scheduleItem.Type)
							{
								case (int)PersonScheduleItemType.Normal:
									{
										CodeType codeType;
										Dictionary<int, Code> codes;
										Code code;
										if (storeLevel.FindAllCodeType(174, out codeType, out codes) &&
											codes.TryGetValue(scheduleItem.Value1, out code))
										{
											value = code.SelectedBackgroundColor;
											return ReportResolverValueType.Int32;
										}
									}
									break;
								case (int)PersonScheduleItemType.Tournament:
									{
										return ResolveValue_AllTournament(
											"Color2",
											"",
											scheduleItem.Value1,
											out value,
											storeLevel);
									}
							}

							value = null;
							return ReportResolverValueType.None;
						}
					// ForeColor follows the same steps but reads the code's foreground color.
					case "ForeColor":
						{
							switch (scheduleItem.Type)
							{
								case (int)PersonScheduleItemType.Normal:
									{
										CodeType codeType;
										Dictionary<int, Code> codes;
										Code code;
										if (storeLevel.FindAllCodeType(174, out codeType, out codes) &&
											codes.TryGetValue(scheduleItem.Value1, out code))
										{
											value = code.ForegroundColor;
											return ReportResolverValueType.Int32;
										}
									}
									break;
								case (int)PersonScheduleItemType.Tournament:
									{
										return ResolveValue_AllTournament(
											"ForeColor",
											"",
											scheduleItem.Value1,
											out value,
											storeLevel);
									}
							}

							value = null;
							return ReportResolverValueType.None;
						}
					// ForeColor2 reads the code's selected foreground color, and passes the same
					// name to the tournament resolver.
					case "ForeColor2":
						{
							switch (scheduleItem.Type)
							{
								case (int)PersonScheduleItemType.Normal:
									{
										CodeType codeType;
										Dictionary<int, Code> codes;
										Code code;
										if (storeLevel.FindAllCodeType(174, out codeType, out codes) &&
											codes.TryGetValue(scheduleItem.Value1, out code))
										{
											value = code.SelectedForegroundColor;
											return ReportResolverValueType.Int32;
										}
									}
									break;
								case (int)PersonScheduleItemType.Tournament:
									{
										return ResolveValue_AllTournament(
											"ForeColor2",
											"",
											scheduleItem.Value1,
											out value,
											storeLevel);
									}
							}

							value = null;
							return ReportResolverValueType.None;
						}
				}
			}

			// This point is reached when the remainder is non-empty, or when the remainder is
			// empty and the token matched no case above. In the second case the token cannot be
			// Person, Creator or Modifier, since those already returned, so the result is None.
			bool isPersonField = false;
			// The -1 is never used, because personId is read only after one of the three cases
			// below has set it.
			int personId = -1;

			switch (keyFieldToken0)
			{
				case "Person":
					{
						isPersonField = true;
						personId = scheduleItem.PersonId;
						break;
					}
				case "Creator":
					{
						isPersonField = true;
						personId = scheduleItem.CreatedById;
						break;
					}
				case "Modifier":
					{
						isPersonField = true;
						personId = scheduleItem.ModifiedById;
						break;
					}
			}

			if (isPersonField)
			{
				Person person;
				InjurySummaryData injurySummaryData;
				InjuryStatusData injuryStatus;
				// If the referenced person is not in the underlying store, the field resolves to
				// None instead of raising an error.
				if (!storeLevel.Person_FindInUnderlyingStore(personId, out person, out injurySummaryData, out injuryStatus))
				{
					value = null;
					return ReportResolverValueType.None;
				}

				string keyField;
				string keyFieldParams;
				// The remainder is split again into the person field name and its parameters, in
				// the form ResolveValue_Person expects.
				SplitField(keyFieldRemainder, null, out keyField, out keyFieldParams);

				// The report environment's date range is passed along, and the schedule item goes
				// into its own context slot while the other context slots stay null. This lets
				// person fields that need the schedule item, such as the age-at-time items
				// declared above, read it.
				return ResolveValue_Person(
					keyField,
					keyFieldParams,
					out value,
					out benchmarkInfo,
					storeLevel,
					person,
					injurySummaryData,
					injuryStatus,
					storeLevel.Environment.DateFrom,
					storeLevel.Environment.DateTo,
					null,
					null,
					null,
					null,
					scheduleItem,
					null,
					null,
					null,
					null);
			}

			value = null;
			return ReportResolverValueType.None;
		}

		/// <summary>
		/// Parses an HTML-style color into an ARGB int with full alpha. For example, "#1A3" expands
		/// to "11AA33", parses to 0x11AA33 and becomes 0xFF11AA33, which is negative as an int.
		/// Every failure sets colorArgb to 0 and returns false.
		/// </summary>
		private static bool TryParseHtmlColor(string value, out int colorArgb)
		{
			if (string.IsNullOrEmpty(value))
			{
				colorArgb = 0;
				return false;
			}

			// The string must start with '#'. A bare hex string such as "FF0000" is rejected.
			if (value[0] != '#')
			{
				colorArgb = 0;
				return false;
			}

			string argbString;

			switch (value.Length)
			{
				// In the short form each digit is doubled, so "#F0C" becomes "FF00CC" before
				// parsing.
				case 4:
					{
						StringBuilder sb = new StringBuilder(6);
						sb.Append(value[1]).Append(value[1]).Append(value[2]).Append(value[2]).Append(value[3]).Append(value[3]);
						argbString = sb.ToString();
						break;
					}
				case 7:
					{
						// The long form only drops the leading '#'.
						argbString = value.Substring(1);
						break;
					}
				// Any other length is rejected, including the nine-character "#AARRGGBB" form, so
				// callers cannot supply their own alpha.
				default:
					{
						colorArgb = 0;
						return false;
					}
			}

			int startColorValue;
			// Parsing uses invariant hex. At most six digits reach this point, so the parsed value
			// never exceeds 0xFFFFFF and always fits in an int. A non-hex character, as in
			// "#GG0000", fails here.
			if (!int.TryParse(argbString, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out startColorValue))
			{
				colorArgb = 0;
				return false;
			}

			// The constant 0xFF000000 is larger than int.MaxValue, so the cast needs unchecked.
			// ORing it in sets the alpha byte to fully opaque.
			colorArgb = unchecked((int)0xFF000000 | startColorValue);
			return true;
		}

		#endregion

		#region SCPersonProgram

		/// <summary>
		/// Builds the person-program fields: the base list, then program-type child items, then the
		/// three person roles. Unlike schedule items and sessions, no age-at-time items are added.
		/// </summary>
		private static ReportBindingItem[] GetDataBindingItems_SCPersonProgram(SiteParametersContext siteParams, Sport sport)
		{
			List<ReportBindingItem> items = new List<ReportBindingItem>(_dataBindingItems_SCPersonProgram);

			ReportBindingItem[] personBindingItems = GetDataBindingItems_Person(siteParams, sport);

			// Program-type fields use the "ProgramType." prefix. This matches the branch in
			// ResolveValue_SCPersonProgram that sends a "ProgramType" key with a remainder to
			// ResolveValue_AllSCTypes.
			AppendChildDataBindingItems(items, GetDataBindingItems_SCType(), "ProgramType.", "Program Type ", new ReportBindingReference(ReportBreakdownType.SCPersonProgram, 12));

			items.Add(_dataBindingItem_SCPersonProgram_PersonId);
			AppendChildDataBindingItems(items, personBindingItems, "Person.", "Person ", new ReportBindingReference(ReportBreakdownType.SCPersonProgram, 1));
			items.Add(_dataBindingItem_SCPersonProgram_CreatorId);
			AppendChildDataBindingItems(items, personBindingItems, "Creator.", "Creator ", new ReportBindingReference(ReportBreakdownType.SCPersonProgram, 7));
			items.Add(_dataBindingItem_SCPersonProgram_ModifierId);
			AppendChildDataBindingItems(items, personBindingItems, "Modifier.", "Modifier ", new ReportBindingReference(ReportBreakdownType.SCPersonProgram, 8));

			return items.ToArray();
		}

		/// <summary>
		/// Resolves one field of the person program at scPersonProgramIndex. Unlike the
		/// schedule-item resolver, a bare "Person", "Creator" or "Modifier" key with no remainder
		/// reaches the default case and returns None.
		/// </summary>
		private static ReportResolverValueType ResolveValue_SCPersonProgram(
			string keyFieldToken0,
			string keyFieldRemainder,
			out object value,
			out ReportBenchmarkInfo benchmarkInfo,
			StoreLevel storeLevel,
			int scPersonProgramIndex)
		{
			benchmarkInfo = null;
			SCPersonProgram personProgram = storeLevel.GetSCPersonProgramByIndex(scPersonProgramIndex);

			// Any key with no remainder is settled inside this switch. The person and program-type
			// branches below therefore only ever see keys that have a remainder.
			if (string.IsNullOrEmpty(keyFieldRemainder))
			{
				switch (keyFieldToken0)
				{
					case "SCPersonProgramId":
						value = personProgram.PersonProgramId;
						return ReportResolverValueType.Int32;
					case "Name":
						value = personProgram.Name;
						return ReportResolverValueType.String;
					case "Description":
						value = personProgram.Description;
						return ReportResolverValueType.String;
					case "DateStart":
						value = personProgram.DateStart;
						return ReportResolverValueType.DateTime;
					case "DateEnd":
						value = personProgram.DateEnd;
						return ReportResolverValueType.DateTime;
					case "ProgramType":
						value = personProgram.ProgramType;
						return ReportResolverValueType.Int32;
					case "SCProgramId":
						value = personProgram.ProgramId;
						return ReportResolverValueType.Int32;
					default:
						value = null;
						return ReportResolverValueType.None;
				}
			}

			bool isPersonField = false;
			int personId = -1;

			switch (keyFieldToken0)
			{
				case "Person":
					{
						isPersonField = true;
						personId = personProgram.PersonId;
						break;
					}
				case "Creator":
					{
						isPersonField = true;
						personId = personProgram.CreatedById;
						break;
					}
				case "Modifier":
					{
						isPersonField = true;
						// The modifier role reads UpdatedById, the same role that schedule items
						// store as ModifiedById.
						personId = personProgram.UpdatedById;
						break;
					}
			}

			if (isPersonField)
			{
				Person person;
				InjurySummaryData injurySummaryData;
				InjuryStatusData injuryStatus;
				if (!storeLevel.Person_FindInUnderlyingStore(personId, out person, out injurySummaryData, out injuryStatus))
				{
					value = null;
					return ReportResolverValueType.None;
				}

				string keyField;
				string keyFieldParams;
				SplitField(keyFieldRemainder, null, out keyField, out keyFieldParams);

				// No schedule item or other context is passed, so person fields that need such
				// context have nothing extra to draw on here.
				return ResolveValue_Person(
					keyField,
					keyFieldParams,
					out value,
					out benchmarkInfo,
					storeLevel,
					person,
					injurySummaryData,
					injuryStatus,
					storeLevel.Environment.DateFrom,
					storeLevel.Environment.DateTo,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null);
			}

			// A "ProgramType" key with a remainder resolves that remainder against the SC types,
			// using the program's ProgramType value as the type to look up.
			if (string.Equals(keyFieldToken0, "ProgramType", StringComparison.Ordinal))
			{
				benchmarkInfo = null;
				return ResolveValue_AllSCTypes(keyFieldRemainder, out value, storeLevel, personProgram.ProgramType);
			}

			value = null;
			return ReportResolverValueType.None;
		}

		#endregion

		#region SCPersonWeek

		/// <summary>
		/// Builds the person-week fields from its base list plus the three person roles. No child
		/// lists or age items are added.
		/// </summary>
		private static ReportBindingItem[] GetDataBindingItems_SCPersonWeek(SiteParametersContext siteParams, Sport sport)
		{
			List<ReportBindingItem> items = new List<ReportBindingItem>(_dataBindingItems_SCPersonWeek);

			ReportBindingItem[] personBindingItems = GetDataBindingItems_Person(siteParams, sport);

			items.Add(_dataBindingItem_SCPersonWeek_PersonId);
			AppendChildDataBindingItems(items, personBindingItems, "Person.", "Person ", new ReportBindingReference(ReportBreakdownType.SCPersonWeek, 2));
			items.Add(_dataBindingItem_SCPersonWeek_CreatorId);
			AppendChildDataBindingItems(items, personBindingItems, "Creator.", "Creator ", new ReportBindingReference(ReportBreakdownType.SCPersonWeek, 8));
			items.Add(_dataBindingItem_SCPersonWeek_ModifierId);
			AppendChildDataBindingItems(items, personBindingItems, "Modifier.", "Modifier ", new ReportBindingReference(ReportBreakdownType.SCPersonWeek, 9));

			return items.ToArray();
		}

		/// <summary>
		/// Resolves one field of the person week at scPersonWeekIndex, with the same person routing
		/// as the program resolver. There is no program-type branch, so any other key with a
		/// remainder returns None.
		/// </summary>
		private static ReportResolverValueType ResolveValue_SCPersonWeek(
			string keyFieldToken0,
			string keyFieldRemainder,
			out object value,
			out ReportBenchmarkInfo benchmarkInfo,
			StoreLevel storeLevel,
			int scPersonWeekIndex)
		{
			benchmarkInfo = null;
			SCPersonWeek personWeek = storeLevel.GetSCPersonWeekByIndex(scPersonWeekIndex);

			// As for programs, a bare role token with no remainder reaches the default case and
			// gives None rather than an id.
			if (string.IsNullOrEmpty(keyFieldRemainder))
			{
				switch (keyFieldToken0)
				{
					case "SCPersonWeekId":
						value = personWeek.PersonWeekId;
						return ReportResolverValueType.Int32;
					case "Name":
						value = personWeek.Name;
						return ReportResolverValueType.String;
					case "Description":
						value = personWeek.Description;
						return ReportResolverValueType.String;
					case "DateStart":
						value = personWeek.DateStart;
						return ReportResolverValueType.DateTime;
					case "DateEnd":
						value = personWeek.DateEnd;
						return ReportResolverValueType.DateTime;
					case "SCWeekId":
						value = personWeek.WeekId;
						return ReportResolverValueType.Int32;
					case "SCPersonProgramId":
						value = personWeek.PersonProgramId;
						return ReportResolverValueType.Int32;
					default:
						value = null;
						return ReportResolverValueType.None;
				}
			}

			bool isPersonField = false;
			int personId = -1;

			switch (keyFieldToken0)
			{
				case "Person":
					{
						isPersonField = true;
						personId = personWeek.PersonId;
						break;
					}
				case "Creator":
					{
						isPersonField = true;
						personId = personWeek.CreatedById;
						break;
					}
				case "Modifier":
					{
						isPersonField = true;
						// The modifier role reads UpdatedById.
						personId = personWeek.UpdatedById;
						break;
					}
			}

			if (isPersonField)
			{
				Person person;
				InjurySummaryData injurySummaryData;
				InjuryStatusData injuryStatus;
				if (!storeLevel.Person_FindInUnderlyingStore(personId, out person, out injurySummaryData, out injuryStatus))
				{
					value = null;
					return ReportResolverValueType.None;
				}

				string keyField;
				string keyFieldParams;
				SplitField(keyFieldRemainder, null, out keyField, out keyFieldParams);

				// The person is resolved within the environment's date range, with every extra
				// context slot null.
				return ResolveValue_Person(
					keyField,
					keyFieldParams,
					out value,
					out benchmarkInfo,
					storeLevel,
					person,
					injurySummaryData,
					injuryStatus,
					storeLevel.Environment.DateFrom,
					storeLevel.Environment.DateTo,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null);
			}

			value = null;
			return ReportResolverValueType.None;
		}

		#endregion

		#region SCPersonSession

		/// <summary>
		/// Builds the person-session fields. It adds child items for the session type, the
		/// predicted RPE code and the location code, then the three person roles, each followed by
		/// session-date age items.
		/// </summary>
		private static ReportBindingItem[] GetDataBindingItems_SCPersonSession(SiteParametersContext siteParams, Sport sport)
		{
			List<ReportBindingItem> items = new List<ReportBindingItem>(_dataBindingItems_SCPersonSession);

			ReportBindingItem[] personBindingItems = GetDataBindingItems_Person(siteParams, sport);
			// Both age references are shared by all five session age items: person reference 14
			// and session reference 4.
			ReportBindingReference[] refs = new ReportBindingReference[]
			{
				new ReportBindingReference(ReportBreakdownType.Person, 14),
				new ReportBindingReference(ReportBreakdownType.SCPersonSession, 4),
			};
			ReportBindingItem[] additionalPersonBindingItems = new ReportBindingItem[]
			{
				new ReportBindingItem(
					"AgeOnSessionDate",
					"Age at time (years)",
					FPValueType.Integer, 0,
					FP.UnknownId,
					refs),
				new ReportBindingItem(
					"AgeOnSessionDateDays",
					"Age at time (days into year)",
					FPValueType.Integer, 0,
					FP.UnknownId,
					refs),
				new ReportBindingItem(
					"AgeOnSessionDateYearsAndDays",
					"Age at time (years and days)",
					FPValueType.String, 0,
					FP.UnknownId,
					refs),
				new ReportBindingItem(
					"AgeOnSessionDateYearsFraction",
					"Age at time (years fraction)",
					FPValueType.Double, 0,
					FP.UnknownId,
					refs),
				new ReportBindingItem(
					"AgeOnSessionDateAfterCutOff",
					"Age after birthday in session year",
					FPValueType.Integer, 0,
					FP.UnknownId,
					refs),
			};

			// Session type items use the "ProgramType." name prefix but carry the "Session Type "
			// label prefix, so the labels differ from the names.
			AppendChildDataBindingItems(items, GetDataBindingItems_SCType(), "ProgramType.", "Session Type ", new ReportBindingReference(ReportBreakdownType.SCPersonSession, 16));
			// PredictedRPE and LocationId both reuse the generic code field set. Only the prefixes
			// and the session references, 20 and 36, tell the two apart.
			AppendChildDataBindingItems(items, GetDataBindingItems_Code(), "PredictedRPE.", "Predicted RPE ", new ReportBindingReference(ReportBreakdownType.SCPersonSession, 20));
			AppendChildDataBindingItems(items, GetDataBindingItems_Code(), "LocationId.", "Location Id ", new ReportBindingReference(ReportBreakdownType.SCPersonSession, 36));

			// The roles are tied to session references 2, 8 and 9 for the person, creator and
			// modifier. The general person items come before the session age items for each role.
			items.Add(_dataBindingItem_SCPersonSession_PersonId);
			AppendChildDataBindingItems(items, personBindingItems, "Person.", "Person ", new ReportBindingReference(ReportBreakdownType.SCPersonSession, 2));
			AppendChildDataBindingItems(items, additionalPersonBindingItems, "Person.", "Person ", new ReportBindingReference(ReportBreakdownType.SCPersonSession, 2));
			items.Add(_dataBindingItem_SCPersonSession_CreatorId);
			AppendChildDataBindingItems(items, personBindingItems, "Creator.", "Creator ", new ReportBindingReference(ReportBreakdownType.SCPersonSession, 8));
			AppendChildDataBindingItems(items, additionalPersonBindingItems, "Creator.", "Creator ", new ReportBindingReference(ReportBreakdownType.SCPersonSession, 8));
			items.Add(_dataBindingItem_SCPersonSession_ModifierId);
			AppendChildDataBindingItems(items, personBindingItems, "Modifier.", "Modifier ", new ReportBindingReference(ReportBreakdownType.SCPersonSession, 9));
			AppendChildDataBindingItems(items, additionalPersonBindingItems, "Modifier.", "Modifier ", new ReportBindingReference(ReportBreakdownType.SCPersonSession, 9));

			return items.ToArray();
		}

		#endregion
	}
}
