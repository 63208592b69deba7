/*
 * Builds display text for one exercise row of a training session from a dictionary of fields keyed
 * by field type, and records which sets of that exercise are done. GetPersonSession loads person
 * sessions through the data layer's ORM and caches them by id. GetText and GetDesc walk a
 * caller-chosen list of column keys, filter them with the IsKeyFor methods, and turn each key into
 * text through GetExerciseText. The completion methods copy prescribed load and reps into the
 * actual fields, or remove actual fields from a set upward, and then adjust ActualSets and
 * IsComplete. Date helpers and a nested column-width class support the calendar and table layout.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.SC;
using static FenlaNor.AMS.SC.CommonSC;

namespace FenlaNor.AMS.App
{
	/// <summary>
	/// Holds instance state only for the person-session cache; every other member is static and
	/// works on the field dictionary the caller passes in.
	/// </summary>
	public class SCHelper : ISCHelper
	{
		/// <summary>
		/// Used only for its Orm when a person session is not yet cached.
		/// </summary>
		private IDataAccess _dal;
		/// <summary>
		/// Keyed by session id and filled only on a successful find. Nothing here removes or
		/// refreshes an entry, so a session stays as it was first loaded for the life of this
		/// helper. Misses are not stored, so a missing id is queried again on each call.
		/// </summary>
		private Dictionary<int, SCPersonSession> _cache;
		/// <summary>
		/// Returned by GetUrlText in place of the URL itself whenever a URL field is present.
		/// </summary>
		public const string LinkText = "Open";

		public SCHelper(IDataAccess dal)
		{
			_dal = dal;
			_cache = new Dictionary<int, SCPersonSession>();
		}

		#region ISCHelper Members

		/// <summary>
		/// Returns the cached session, or loads and caches it, or returns null when Find reports no
		/// match.
		/// </summary>
		public SCPersonSession GetPersonSession(int id)
		{
			SCPersonSession personSession;
			if (!_cache.TryGetValue(id, out personSession))
			{
				// A fresh object is filled in place by Find, so a failed lookup never touches a
				// cached instance.
				personSession = new SCPersonSession();
				if (SCPersonSessionOrm.Find(personSession, _dal.Orm, id, false))
				{
					_cache.Add(id, personSession);
				}
				else
				{
					// Drops the object Find may have partly filled, so callers get null and a
					// later call retries the lookup.
					personSession = null;
				}
			}
			return personSession;
		}

		#region Text Members

		/// <summary>
		/// Only the Exercise, ExerciseLibraryLink and Description keys contribute, in the order of
		/// keys. Empty texts are skipped without leaving a separator. For keys [Exercise, Sets,
		/// Description], the name "Squat" and the description "Slow\ndown", the result is "Squat -
		/// Slow down".
		/// </summary>
		public static string GetText(SCEntitySessionExercise element,
			Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields,
			IList<SessionColumnSortKey> keys, Dictionary<int, SCExercise> exercises)
		{
			StringBuilder sb = new StringBuilder();
			string separator = string.Empty;

			foreach (SessionColumnSortKey key in keys)
			{
				if (IsKeyForText(key))
				{
					string exerciseText = GetExerciseText(element, fields, key, exercises);
                    if (!string.IsNullOrEmpty(exerciseText))
					{
						// Line breaks in the description become spaces so the summary stays on one
						// line; only "\n" is replaced.
						if (key == SessionColumnSortKey.Description)
						{
							sb
								.Append(separator)
								.Append(exerciseText.Replace("\n", " "));
						}
						else
						{
							sb
								.Append(separator)
								.Append(exerciseText);
						}
						// The separator is set only after the first non-empty part, so the result
						// never starts with " - ".
						separator = " - ";
					}
				}
			}
			return sb.ToString();
		}

		#endregion

		#region Desc Members

		/// <summary>
		/// Builds the prescription part from desc keys, each value followed by a space and its long
		/// title, joined by "; ". Sets "3" and Reps "10" give "3 Sets; 10 Reps", with the titles
		/// taken from amsStrings. An actuals part is then added in parentheses.
		/// </summary>
		public static string GetDesc(
			SCPersonSession personSession,
			SCEntitySessionExercise element,
			Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields,
			IList<SessionColumnSortKey> keys,
			SiteParametersContext store,
			IAMSStrings amsStrings, 
			Dictionary<int, SCExercise> exercises)
		{
			StringBuilder sb = new StringBuilder();
			string separator = string.Empty;

			foreach (SessionColumnSortKey key in keys)
			{
				if (IsKeyForDesc(key))
				{
					string exerciseText = GetExerciseText(element, fields, key, exercises);
					if (!string.IsNullOrEmpty(exerciseText))
					{
						sb
							.Append(separator)
							.Append(exerciseText)
							.Append(" ")
							.Append(
								GetExerciseTitle(personSession, key, false, amsStrings, store)
							);

						separator = "; ";
					}
				}
			}

			// Actual values come from ExerciseHelper.ActualKeys, not from the keys parameter, so
			// they are gathered whatever columns the caller chose.
			StringBuilder ac = new StringBuilder();
			separator = string.Empty;
			foreach (SessionColumnSortKey sck in ExerciseHelper.ActualKeys)
			{
				string desc = ExerciseHelper.GetActualText(sck, fields);
				if (!string.IsNullOrEmpty(desc))
				{
					ac
						.Append(separator)
						.Append(desc)
						.Append(" ")
						.Append(
							GetExerciseTitle(personSession, sck, false, amsStrings, store)
						);

					separator = "; ";
				}
			}
			string actuals = ac.ToString();
			// Actuals are shown only when some exist and they differ from the prescription. For
			// example, "3 Sets; 10 Reps (2 Sets; 8 Reps)". When the prescription part is empty,
			// the result starts with " (".
			if (actuals.Length > 0 && !IsActualsSameAsPrescribed(fields))
			{
				sb.Append(" (").Append(actuals).Append(")");
			}

			return sb.ToString();
		}

		#endregion

		/// <summary>
		/// An element counts as complete once ActualSets is above zero. With useCompleteFlag set,
		/// the stored IsComplete flag also counts. The setters pass false to recompute the flag
		/// from ActualSets alone.
		/// </summary>
		public static bool IsSessionElementComplete(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, bool useCompleteFlag)
		{
			bool result = GetActualSets(fields) > 0;

			if (useCompleteFlag)
			{
				result = result || GetIsComplete(fields);
			}
			return result;
		}

		/// <summary>
		/// Marks the whole exercise done by copying the prescription into the actuals for each
		/// prescribed set up to five. It does nothing when the element is already complete by
		/// either rule. Each per-set call also fills every lower set, so set One is visited up to
		/// five times. The IsSetComplete guard in SetOneSCEntitySessionExerciseCompleted skips sets
		/// that already hold actual values. With zero prescribed sets, nothing is copied,
		/// ActualSets becomes 0, and IsComplete becomes true.
		/// </summary>
		public static void SetSCEntitySessionExerciseCompleted(SCEntitySessionExercise element,
			Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
		{
			if (!IsSessionElementComplete(fields, true))
			{
				int sets = GetSets(fields);
				if (sets >= 1)
				{
					SetSCEntitySessionExerciseCompleted(element, fields, SetNumber.One);
				}
				if (sets >= 2)
				{
					SetSCEntitySessionExerciseCompleted(element, fields, SetNumber.Two);
				}
				if (sets >= 3)
				{
					SetSCEntitySessionExerciseCompleted(element, fields, SetNumber.Three);
				}
				if (sets >= 4)
				{
					SetSCEntitySessionExerciseCompleted(element, fields, SetNumber.Four);
				}
				if (sets >= 5)
				{
					SetSCEntitySessionExerciseCompleted(element, fields, SetNumber.Five);
				}

				// Stores the full prescribed count, even above five. With 7 sets, ActualSets
				// becomes 7 although only sets one to five received actual values.
				SetIntegerValue(element, fields, sets, SCExerciseFieldType.ActualSets);
				SetBooleanValue(element, fields, true, SCExerciseFieldType.IsComplete);
			}
		}


		#endregion

		public static string GetDateUpdated(SCPersonSession personSession, Person updator, IAMSStrings amsStrings)
		{
			string dateUpdated = string.Empty;
			if (updator != null)
			{
				// An unchanged record, where the created and updated times are equal, shows no
				// update text. The text passes DateUpdated to the formatter.
				if (!personSession.DateCreated.Equals(personSession.DateUpdated))
				{
					// ToLocalTime treats a DateTime of Unspecified kind as UTC, so the stored
					// DateUpdated is read as UTC before it is formatted.
					dateUpdated = DateTimeFormatter.GetDateUpdated(
							  amsStrings,
							  personSession.DateUpdated.ToLocalTime(),
							  updator);
				}
			}
			return dateUpdated;
		}

		#region Key Methods

		/// <summary>
		/// These keys name the exercise itself; GetText uses this filter.
		/// </summary>
		public static bool IsKeyForText(SessionColumnSortKey key)
		{
			bool result = false;

			if (key == SessionColumnSortKey.Exercise
				|| key == SessionColumnSortKey.ExerciseLibraryLink
				|| key == SessionColumnSortKey.Description)
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// True only for the three actual-value columns: sets, reps and weight.
		/// </summary>
		public static bool IsKeyForActuals(SessionColumnSortKey key)
		{
			bool result = false;
			if (key == SessionColumnSortKey.ActualSets
				|| key == SessionColumnSortKey.ActualReps
				|| key == SessionColumnSortKey.ActualWeight)
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// These are the prescription columns that GetDesc prints with a unit or heading. Exercise,
		/// Url, SuperSets, Description and the actual keys fall outside, so GetDesc skips them.
		/// </summary>
		public static bool IsKeyForDesc(SessionColumnSortKey key)
		{
			bool result = false;

			if (key == SessionColumnSortKey.Sets
				|| key == SessionColumnSortKey.Reps
				|| key == SessionColumnSortKey.Weight
				|| key == SessionColumnSortKey.Distance
				|| key == SessionColumnSortKey.Time
				|| key == SessionColumnSortKey.CustomColumn
				|| key == SessionColumnSortKey.Tempo
				|| key == SessionColumnSortKey.RecoveryTime)
			{
				result = true;
			}
			return result;
		}

		#endregion

		/// <summary>
		/// The Exercise column is left-aligned; every other key, including ones not listed, is
		/// centered.
		/// </summary>
		public static FieldLayoutHorizontalAlign GetHorizontalAlign(SessionColumnSortKey key)
		{
			FieldLayoutHorizontalAlign result = FieldLayoutHorizontalAlign.Center;

			if (key == SessionColumnSortKey.Exercise)
			{
				result = FieldLayoutHorizontalAlign.Left;
			}

			return result;
		}

		/// <summary>
		/// isShort chooses the abbreviated heading; the long heading mostly comes from localized
		/// strings.
		/// </summary>
		public static string GetExerciseTitle(SCPersonSession personSession, SessionColumnSortKey column,
		bool isShort, IAMSStrings amsStrings, SiteParametersContext store)
		{
			if (!isShort)
			{
				return GetLongExerciseTitle(amsStrings, personSession, column, store);
			}
			return GetShortExerciseTitle(personSession, column, store);
		}

		/// <summary>
		/// Clears the actuals of all five sets, then forces ActualSets to 0 and IsComplete to
		/// false. The call for set One already removes sets one to five, so the later calls only
		/// repeat removals of keys that are gone. Dictionary.Remove then just returns false. The
		/// final two setters overwrite the values the overload wrote.
		/// </summary>
		public static void SetSCEntitySessionExerciseIncompleted(SCEntitySessionExercise exercise,
			Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
		{
			SetSCEntitySessionExerciseIncompleted(exercise, fields, SetNumber.One);
			SetSCEntitySessionExerciseIncompleted(exercise, fields, SetNumber.Two);
			SetSCEntitySessionExerciseIncompleted(exercise, fields, SetNumber.Three);
			SetSCEntitySessionExerciseIncompleted(exercise, fields, SetNumber.Four);
			SetSCEntitySessionExerciseIncompleted(exercise, fields, SetNumber.Five);
			SetActualSets(exercise, fields, 0);
			SetIsComplete(exercise, fields, false);
		}

		/// <summary>
		/// Copies prescribed load, load text, reps and reps text into the actual fields of one set.
		/// It acts only when that set has no actual value yet, so values a user already entered are
		/// kept. A SetNumber outside One to Five does nothing.
		/// </summary>
		public static void SetOneSCEntitySessionExerciseCompleted(SCEntitySessionExercise exercise,
			Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, SetNumber set)
		{
			if (!IsSetComplete(fields, set, false))
			{
				switch (set)
				{
					case SetNumber.One:
						SetCompleted(exercise, fields, 1);
						break;
					case SetNumber.Two:
						SetCompleted(exercise, fields, 2);
						break;
					case SetNumber.Three:
						SetCompleted(exercise, fields, 3);
						break;
					case SetNumber.Four:
						SetCompleted(exercise, fields, 4);
						break;
					case SetNumber.Five:
						SetCompleted(exercise, fields, 5);
						break;
				}
			}
		}

		/// <summary>
		/// itemNumber, from 1 to 5, selects the numbered prescribed and actual fields through the
		/// indexed CommonSC getters and setters.
		/// </summary>
		private static void SetCompleted(SCEntitySessionExercise exercise,
			Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, int itemNumber)
		{
			SetActualLoad(exercise, fields, GetLoad(fields, itemNumber), (itemNumber));
			SetActualLoadText(exercise, fields, GetLoadText(fields, itemNumber), (itemNumber));
			SetActualReps(exercise, fields, GetReps(fields, itemNumber), (itemNumber));
			SetActualRepsText(exercise, fields, CommonSC.GetRepsText(fields, itemNumber), (itemNumber));
		}

		/// <summary>
		/// Fills every set from One up to the given set; completing Three fills 1, 2 and 3.
		/// ActualSets is raised to at least that set but never lowered. With ActualSets 4 and set
		/// Two, sets 1 and 2 are filled and ActualSets stays 4. IsComplete is then set to true.
		/// </summary>
		public static void SetSCEntitySessionExerciseCompleted(SCEntitySessionExercise element,
			Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, SetNumber set)
		{
			switch (set)
			{
				case SetNumber.One:
					SetOneSCEntitySessionExerciseCompleted(element, fields, SetNumber.One);
					break;
				case SetNumber.Two:
					SetOneSCEntitySessionExerciseCompleted(element, fields, SetNumber.One);
					SetOneSCEntitySessionExerciseCompleted(element, fields, SetNumber.Two);
					break;
				case SetNumber.Three:
					SetOneSCEntitySessionExerciseCompleted(element, fields, SetNumber.One);
					SetOneSCEntitySessionExerciseCompleted(element, fields, SetNumber.Two);
					SetOneSCEntitySessionExerciseCompleted(element, fields, SetNumber.Three);
					break;
				case SetNumber.Four:
					SetOneSCEntitySessionExerciseCompleted(element, fields, SetNumber.One);
					SetOneSCEntitySessionExerciseCompleted(element, fields, SetNumber.Two);
					SetOneSCEntitySessionExerciseCompleted(element, fields, SetNumber.Three);
					SetOneSCEntitySessionExerciseCompleted(element, fields, SetNumber.Four);
					break;
				case SetNumber.Five:
					SetOneSCEntitySessionExerciseCompleted(element, fields, SetNumber.One);
					SetOneSCEntitySessionExerciseCompleted(element, fields, SetNumber.Two);
					SetOneSCEntitySessionExerciseCompleted(element, fields, SetNumber.Three);
					SetOneSCEntitySessionExerciseCompleted(element, fields, SetNumber.Four);
					SetOneSCEntitySessionExerciseCompleted(element, fields, SetNumber.Five);
					break;
			}
			// The cast uses the enum's numeric value as the set count, the same way IsSetComplete
			// and the incompleted overload use it.
			if (GetActualSets(fields) < (int)set)
			{
				SetActualSets(element, fields, (int)set);
			}
			SetIsComplete(element, fields, true);
		}

		/// <summary>
		/// Removes the four actual entries of one set from the dictionary instead of zeroing them.
		/// Only the in-memory dictionary changes, since no element is passed here.
		/// </summary>
		public static void SetOneSCEntitySessionExerciseIncompleted(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields,
			SetNumber set)
		{
			switch (set)
			{
				case SetNumber.One:
					fields.Remove(SCExerciseFieldType.ActualLoad1);
					fields.Remove(SCExerciseFieldType.ActualLoad1Text);
					fields.Remove(SCExerciseFieldType.ActualReps1);
					fields.Remove(SCExerciseFieldType.ActualReps1Text);
					break;
				case SetNumber.Two:
					fields.Remove(SCExerciseFieldType.ActualLoad2);
					fields.Remove(SCExerciseFieldType.ActualLoad2Text);
					fields.Remove(SCExerciseFieldType.ActualReps2);
					fields.Remove(SCExerciseFieldType.ActualReps2Text);
					break;
				case SetNumber.Three:
					fields.Remove(SCExerciseFieldType.ActualLoad3);
					fields.Remove(SCExerciseFieldType.ActualLoad3Text);
					fields.Remove(SCExerciseFieldType.ActualReps3);
					fields.Remove(SCExerciseFieldType.ActualReps3Text);
					break;
				case SetNumber.Four:
					fields.Remove(SCExerciseFieldType.ActualLoad4);
					fields.Remove(SCExerciseFieldType.ActualLoad4Text);
					fields.Remove(SCExerciseFieldType.ActualReps4);
					fields.Remove(SCExerciseFieldType.ActualReps4Text);
					break;
				case SetNumber.Five:
					fields.Remove(SCExerciseFieldType.ActualLoad5);
					fields.Remove(SCExerciseFieldType.ActualLoad5Text);
					fields.Remove(SCExerciseFieldType.ActualReps5);
					fields.Remove(SCExerciseFieldType.ActualReps5Text);
					break;
			}
		}

		/// <summary>
		/// A set counts as done if any of its four actual fields holds a positive number or
		/// non-empty text. With useActualSets, it also counts once ActualSets reaches that set.
		/// ActualSets 3 therefore marks sets One to Three complete even with no values entered.
		/// </summary>
		public static bool IsSetComplete(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, SetNumber setNumber, bool useActualSets)
		{
			bool result = false;
			switch (setNumber)
			{
				case SetNumber.One:
					result = GetActualReps1(fields) > 0 ||
					!string.IsNullOrEmpty(GetActualReps1Text(fields)) ||
					GetActualLoad1(fields) > 0.0 ||
					!string.IsNullOrEmpty(GetActualLoad1Text(fields));
					break;
				case SetNumber.Two:
					result = GetActualReps2(fields) > 0 ||
					!string.IsNullOrEmpty(GetActualReps2Text(fields)) ||
					GetActualLoad2(fields) > 0.0 ||
					!string.IsNullOrEmpty(GetActualLoad2Text(fields));
					break;
				case SetNumber.Three:
					result = GetActualReps3(fields) > 0 ||
					!string.IsNullOrEmpty(GetActualReps3Text(fields)) ||
					GetActualLoad3(fields) > 0.0 ||
					!string.IsNullOrEmpty(GetActualLoad3Text(fields));
					break;
				case SetNumber.Four:
					result = GetActualReps4(fields) > 0 ||
					!string.IsNullOrEmpty(GetActualReps4Text(fields)) ||
					GetActualLoad4(fields) > 0.0 ||
					!string.IsNullOrEmpty(GetActualLoad4Text(fields));
					break;
				case SetNumber.Five:
					result = GetActualReps5(fields) > 0 ||
					!string.IsNullOrEmpty(GetActualReps5Text(fields)) ||
					GetActualLoad5(fields) > 0.0 ||
					!string.IsNullOrEmpty(GetActualLoad5Text(fields));
					break;
			}

			if (useActualSets)
			{
				result = result || GetActualSets(fields) >= (int)setNumber;
			}

			return result;
		}

		/// <summary>
		/// Parses with invariant culture and thousands separators. On success, the text field is
		/// cleared and the number stored, so "1,250.5" gives load 1250.5 and empty text. On
		/// failure, TryParse leaves 0, so "BW" is kept as text with load 0.0.
		/// </summary>
		public static void SetActualLoadByText(SCEntitySessionExercise element,
			Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, SetNumber setNumber, string value)
		{
			double loadAsDouble = 0.0;
			if (Double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out loadAsDouble))
			{
				value = string.Empty;
			}

			switch (setNumber)
			{
				case SetNumber.One:
					SetActualLoadText(element, fields, value, (1));
					SetActualLoad(element, fields, loadAsDouble, (1));
					break;
				case SetNumber.Two:
					SetActualLoadText(element, fields, value, (2));
					SetActualLoad(element, fields, loadAsDouble, (2));
					break;
				case SetNumber.Three:
					SetActualLoadText(element, fields, value, (3));
					SetActualLoad(element, fields, loadAsDouble, (3));
					break;
				case SetNumber.Four:
					SetActualLoadText(element, fields, value, (4));
					SetActualLoad(element, fields, loadAsDouble, (4));
					break;
				case SetNumber.Five:
					SetActualLoadText(element, fields, value, (5));
					SetActualLoad(element, fields, loadAsDouble, (5));
					break;
			}

			// Entering a value into a set beyond the current ActualSets raises ActualSets to that
			// set. The IsComplete written inside this branch is overwritten just below.
			if (IsSetComplete(fields, setNumber, false))
			{
				if (GetActualSets(fields) < (int)setNumber)
				{
					SetActualSets(element, fields, (int)setNumber);
					SetIsComplete(element, fields, IsSessionElementComplete(fields, true));
				}
			}
			// The flag is recomputed from ActualSets alone. Clearing a load never lowers
			// ActualSets, so the flag stays true while ActualSets is above zero.
			SetIsComplete(element, fields, IsSessionElementComplete(fields, false));
		}

		/// <summary>
		/// Removes the actuals of the given set and of every later set, then writes ActualSets as
		/// the set number minus one. Three gives 2 and a true flag; One gives 0 and a false flag.
		/// The value is written even when ActualSets was lower, so clearing Three after one done
		/// set raises it to 2.
		/// </summary>
		public static void SetSCEntitySessionExerciseIncompleted(SCEntitySessionExercise element,
			Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields,
			SetNumber set)
		{
			switch (set)
			{
				case SetNumber.One:
					SetOneSCEntitySessionExerciseIncompleted(fields, SetNumber.One);
					SetOneSCEntitySessionExerciseIncompleted(fields, SetNumber.Two);
					SetOneSCEntitySessionExerciseIncompleted(fields, SetNumber.Three);
					SetOneSCEntitySessionExerciseIncompleted(fields, SetNumber.Four);
					SetOneSCEntitySessionExerciseIncompleted(fields, SetNumber.Five);
					break;
				case SetNumber.Two:
					SetOneSCEntitySessionExerciseIncompleted(fields, SetNumber.Two);
					SetOneSCEntitySessionExerciseIncompleted(fields, SetNumber.Three);
					SetOneSCEntitySessionExerciseIncompleted(fields, SetNumber.Four);
					SetOneSCEntitySessionExerciseIncompleted(fields, SetNumber.Five);
					break;
				case SetNumber.Three:
					SetOneSCEntitySessionExerciseIncompleted(fields, SetNumber.Three);
					SetOneSCEntitySessionExerciseIncompleted(fields, SetNumber.Four);
					SetOneSCEntitySessionExerciseIncompleted(fields, SetNumber.Five);
					break;
				case SetNumber.Four:
					SetOneSCEntitySessionExerciseIncompleted(fields, SetNumber.Four);
					SetOneSCEntitySessionExerciseIncompleted(fields, SetNumber.Five);
					break;
				case SetNumber.Five:
					SetOneSCEntitySessionExerciseIncompleted(fields, SetNumber.Five);
					break;
			}

			SetActualSets(element, fields, (int)set - 1);
			SetIsComplete(element, fields, IsSessionElementComplete(fields, false));
		}

		/// <summary>
		/// Distance always shows "m" and weight uses the site's unit text. A key not listed, such
		/// as ExerciseLibraryLink, gives an empty title.
		/// </summary>
		public static string GetLongExerciseTitle(IAMSStrings amsStrings, SCPersonSession personSession, SessionColumnSortKey column, SiteParametersContext store)
		{
			string title = string.Empty;
			switch (column)
			{
				case SessionColumnSortKey.CustomColumn:
					title = personSession.CustomHeading;
					break;
				case SessionColumnSortKey.Distance:
					title = "m";
					break;
				case SessionColumnSortKey.Exercise:
					title = amsStrings.Exercise;
					break;
				case SessionColumnSortKey.RecoveryTime:
					title = amsStrings.RecoveryTime;
					break;
				case SessionColumnSortKey.ActualReps:
				case SessionColumnSortKey.Reps:
					title = amsStrings.Reps;
					break;
				case SessionColumnSortKey.ActualSets:
				case SessionColumnSortKey.Sets:
					title = amsStrings.Sets;
					break;
				case SessionColumnSortKey.SuperSets:
					title = "#";
					break;
				case SessionColumnSortKey.Tempo:
					title = amsStrings.Tempo;
					break;
				case SessionColumnSortKey.Time:
					title = amsStrings.Time;
					break;
				case SessionColumnSortKey.ActualWeight:
				case SessionColumnSortKey.Weight:
					title = store.WeightUnitText;
					break;
				case SessionColumnSortKey.Url:
					title = amsStrings.Link;
					break;
                case SessionColumnSortKey.Description:
                    title = amsStrings.Description;
                    break;
			}
			return title;
		}

		/// <summary>
		/// Fixed abbreviations, except CustomColumn and weight. CustomColumn takes the first letter
		/// of the heading, upper-cased in the current culture, or "I" when the heading is empty.
		/// </summary>
		public static string GetShortExerciseTitle(SCPersonSession personSession, SessionColumnSortKey column, SiteParametersContext store)
		{
			string title = string.Empty;
			switch (column)
			{
				case SessionColumnSortKey.CustomColumn:
					string fl = "I";
					if (personSession.CustomHeading.Length > 0)
					{
						fl = personSession.CustomHeading.Substring(0, 1).ToUpper();
					}
					title = fl;
					break;
				case SessionColumnSortKey.Distance:
					title = "m";
					break;
				case SessionColumnSortKey.Exercise:
					title = string.Empty;
					break;
				case SessionColumnSortKey.RecoveryTime:
					title = "Rt";
					break;
				case SessionColumnSortKey.ActualReps:
				case SessionColumnSortKey.Reps:
					title = "R";
					break;
				case SessionColumnSortKey.ActualSets:
				case SessionColumnSortKey.Sets:
					title = "S";
					break;
				case SessionColumnSortKey.SuperSets:
					title = "#";
					break;
				case SessionColumnSortKey.Tempo:
					title = "Tm";
					break;
				case SessionColumnSortKey.Time:
					title = "T";
					break;
				case SessionColumnSortKey.ActualWeight:
				case SessionColumnSortKey.Weight:
					title = store.WeightUnitText;
					break;
				case SessionColumnSortKey.Url:
					title = "Li";
					break;
                case SessionColumnSortKey.Description:
                    title = "De";
                    break;
			}
			return title;
		}

        /// <summary>
        /// Checks prescription details in order and stops at the first one present: sets, then the
        /// first distance, recovery time, first time, tempo, URL and intensity. Whitespace-only
        /// text counts as absent.
        /// </summary>
        public static bool DoesSessionElementIncludeDetail(SCEntitySessionExercise element, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
		{
			bool include = false;
			if (GetSets(fields) > 0)
			{
				include = true;
			}
			else if (GetDistance1(fields) > 0.0)
			{
				include = true;
			}
			else if (!string.IsNullOrEmpty(GetDistance1Text(fields).Trim()))
			{
				include = true;
			}
			else if (GetRecoveryTime(fields) > 0)
			{
				include = true;
			}
			else if (!string.IsNullOrEmpty(GetRecoveryTimeText(fields).Trim()))
			{
				include = true;
			}
			else if (GetTime1(fields) > 0.0)
			{
				include = true;
			}
			else if (!string.IsNullOrEmpty(GetTime1Text(fields).Trim()))
			{
				include = true;
			}
			else if (!string.IsNullOrEmpty(GetTempo(fields).Trim()))
			{
				include = true;
			}
			else if (!string.IsNullOrEmpty(GetUrl(fields).Trim()))
			{
				include = true;
			}
			else if (!string.IsNullOrEmpty(GetIntensity(fields).Trim()))
			{
				include = true;
			}

			return include;
		}

		/// <summary>
		/// Compares two field dictionaries on ActualSets and on every set's actual load, load text,
		/// reps and reps text. All five sets are compared whatever ActualSets holds. Loads are
		/// compared as exact doubles.
		/// </summary>
		public static bool AreActualsTheSame(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> sceFields,
		Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> seFields)
		{
			bool result = true;
			if (GetActualSets(sceFields) != GetActualSets(seFields))
			{
				result = false;
			}

			result &= AreActualsTheSameByItemNumber(sceFields, seFields, 1);
			result &= AreActualsTheSameByItemNumber(sceFields, seFields, 2);
			result &= AreActualsTheSameByItemNumber(sceFields, seFields, 3);
			result &= AreActualsTheSameByItemNumber(sceFields, seFields, 4);
			result &= AreActualsTheSameByItemNumber(sceFields, seFields, 5);

			return result;
		}

		/// <summary>
		/// Stops at the first of the four fields that differs for this set.
		/// </summary>
		private static bool AreActualsTheSameByItemNumber(
			Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> sceFields,
			Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> seFields, int itemNumber)
		{
			bool result = true;

			if (GetActualLoad(sceFields, itemNumber) != GetActualLoad(seFields, itemNumber))
			{
				result = false;
			}
			else if (GetActualLoadText(sceFields, itemNumber) != GetActualLoadText(seFields, itemNumber))
			{
				result = false;
			}
			else if (GetActualReps(sceFields, itemNumber) != GetActualReps(seFields, itemNumber))
			{
				result = false;
			}
			else if (GetActualRepsText(sceFields, itemNumber) != GetActualRepsText(seFields, itemNumber))
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Returns false when the actual set count differs from the prescribed count; otherwise
		/// compares only the prescribed sets. With Sets 2 and ActualSets 2, only sets 1 and 2 are
		/// checked. Zero of both returns true, so GetDesc then omits the actuals part.
		/// </summary>
		public static bool IsActualsSameAsPrescribed(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
		{
			bool result = true;
			if (GetActualSets(fields) != GetSets(fields))
			{
				result = false;
			}
			else
			{
				result &= IsActualsSameAsPrescribedByItemNumber(fields, 1);
				result &= IsActualsSameAsPrescribedByItemNumber(fields, 2);
				result &= IsActualsSameAsPrescribedByItemNumber(fields, 3);
				result &= IsActualsSameAsPrescribedByItemNumber(fields, 4);
				result &= IsActualsSameAsPrescribedByItemNumber(fields, 5);
			}
			return result;
		}

		private static bool IsActualsSameAsPrescribedByItemNumber(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, int itemNumber)
		{
			bool result = true;
			if (GetSets(fields) >= itemNumber)
			{
				if (GetActualLoad(fields, itemNumber) != GetLoad(fields, itemNumber))
				{
					result = false;
				}
				else if (GetActualLoadText(fields, itemNumber) != GetLoadText(fields, itemNumber))
				{
					result = false;
				}
				else if (GetActualReps(fields, itemNumber) != GetReps(fields, itemNumber))
				{
					result = false;
				}
				else if (GetActualRepsText(fields, itemNumber) != CommonSC.GetRepsText(fields, itemNumber))
				{
					result = false;
				}
			}
			return result;
		}

		/// <summary>
		/// Midnight-to-midnight spans get a full day added. Monday 00:00 to Tuesday 00:00 gives
		/// 1440 + 1440 = 2880, and equal midnights give 1440.
		/// </summary>
		public static double GetDuration(DateTime startDate, DateTime endDate)
		{
			double totalMinutes = endDate.Subtract(startDate).TotalMinutes;
			if (IsAllDay(startDate, endDate))
			{
				totalMinutes += 1440.0;
			}
			return totalMinutes;
		}

		/// <summary>
		/// Only the hour and minute of each value are checked; seconds and the dates themselves are
		/// ignored.
		/// </summary>
		public static bool IsAllDay(DateTime startDate, DateTime endDate)
		{
			return startDate.Hour == 0
			&& startDate.Minute == 0
			&& endDate.Hour == 0
			&& endDate.Minute == 0;
		}

		 #region GetText Methods


		 /// <summary>
		 /// Maps one column key to its display text; keys not listed give an empty string.
		 /// Prescribed multi-set values are combined by the helpers below and by ExerciseHelper.
		 /// </summary>
		 public static string GetExerciseText(SCEntitySessionExercise element,
			Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields,
			SessionColumnSortKey sortKey, Dictionary<int, SCExercise> exercises)
		{
			string result = "";
			switch (sortKey)
			{
				// The custom column displays the Intensity field.
				case SessionColumnSortKey.CustomColumn:
					result = GetIntensity(fields);
					break;
				case SessionColumnSortKey.Exercise:
					result = element.Name;
					break;
				case SessionColumnSortKey.Distance:
					result = GetDistanceText(fields);
					break;
				case SessionColumnSortKey.ExerciseLibraryLink:
					int id = element.ExerciseId;
					SCExercise obj;
					// ExerciseLibraryLink shows the linked exercise's title. An id that is not in the
					// dictionary gives an empty string, so the key is skipped in summaries.
					if (exercises.TryGetValue(id, out obj))
					{
						result = obj.Title;
					}
					break;
				case SessionColumnSortKey.Url:
					result = GetUrlText(fields);
					break;
				case SessionColumnSortKey.RecoveryTime:
					result = GetTimeText(GetRecoveryTime(fields), GetRecoveryTimeText(fields));
					break;
				case SessionColumnSortKey.Reps:
					result = GetRepsText(fields);
					break;
				case SessionColumnSortKey.Sets:
					result = ExerciseHelper.GetSetsText(GetSets(fields));
					break;
				case SessionColumnSortKey.SuperSets:
					result = GetSuperSetText(fields).Trim();
					break;
				case SessionColumnSortKey.Tempo:
					result = GetTempo(fields).Trim();
					break;
				case SessionColumnSortKey.Time:
					result = GetTimeText(GetTime1(fields), GetTime1Text(fields));
					break;
				case SessionColumnSortKey.Weight:
					result = ExerciseHelper.GetLoadText(fields);
					break;
				case SessionColumnSortKey.ActualSets:
					result = ExerciseHelper.GetSetsText(GetActualSets(fields));
					break;
				case SessionColumnSortKey.ActualReps:
					result = ExerciseHelper.GetActualRepsText(fields);
					break;
				case SessionColumnSortKey.ActualWeight:
					result = ExerciseHelper.GetActualLoadText(fields);
					break;
				case SessionColumnSortKey.Description:
					result = GetDescription(fields);
					break;
			}
			return result;
		}

		/// <summary>
		/// Shows the fixed LinkText label whenever a URL is stored, not the URL itself.
		/// </summary>
		public static string GetUrlText(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
		{
			string urlText = string.Empty;
			if (!string.IsNullOrEmpty(GetUrl(fields)))
			{
				urlText = LinkText;
			}
			return urlText;
		}

		/// <summary>
		/// Formats each of the five reps slots, then lets GetTextBySets combine them using the
		/// prescribed set count.
		/// </summary>
		public static string GetRepsText(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
		{
			string reps1 = ExerciseHelper.GetRepsTextHelper(GetReps1(fields), GetReps1Text(fields));
			string reps2 = ExerciseHelper.GetRepsTextHelper(GetReps2(fields), GetReps2Text(fields));
			string reps3 = ExerciseHelper.GetRepsTextHelper(GetReps3(fields), GetReps3Text(fields));
			string reps4 = ExerciseHelper.GetRepsTextHelper(GetReps4(fields), GetReps4Text(fields));
			string reps5 = ExerciseHelper.GetRepsTextHelper(GetReps5(fields), GetReps5Text(fields));

			return ExerciseHelper
				.GetTextBySets(GetSets(fields), reps1, reps2, reps3, reps4, reps5);
		}

		public static string GetDistanceText(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
		{
			string distance1 = GetDistanceText(GetDistance1(fields), GetDistance1Text(fields));
			string distance2 = GetDistanceText(GetDistance2(fields), GetDistance2Text(fields));
			string distance3 = GetDistanceText(GetDistance3(fields), GetDistance3Text(fields));
			string distance4 = GetDistanceText(GetDistance4(fields), GetDistance4Text(fields));
			string distance5 = GetDistanceText(GetDistance5(fields), GetDistance5Text(fields));

			return ExerciseHelper.GetTextBySets(GetSets(fields), distance1, distance2, distance3, distance4, distance5);
		}

		/// <summary>
		/// Text takes priority over the number. The number is shown only when positive, formatted
		/// for the current UI culture, so 400.5 appears as "400,5" under a culture with a comma
		/// decimal. Zero or negative with no text gives an empty string.
		/// </summary>
		public static string GetDistanceText(double distance, string distanceText)
		{
			string result = string.Empty;

			if (string.IsNullOrEmpty(distanceText))
			{
				if (distance > 0)
				{
					result = distance.ToString(CultureInfo.CurrentUICulture);
				}
			}
			else
			{
				result = distanceText;
			}
			return result;
		}

		/// <summary>
		/// Same rule as distance: text first, else a positive number in the current UI culture.
		/// </summary>
		public static string GetTimeText(double time, string timeText)
		{
			string result = string.Empty;

			if (string.IsNullOrEmpty(timeText))
			{
				if (time > 0)
				{
					result = time.ToString(CultureInfo.CurrentUICulture);
				}
			}
			else
			{
				result = timeText;
			}
			return result;
		}

		#endregion

		/// <summary>
		/// Cases are tried in order and the first match wins. It returns an empty string when the
		/// context day is not the start or end day and no earlier case applies. "{0:t}" uses the
		/// current culture's short time pattern.
		/// </summary>
		public static string GetWhenText(IAMSStrings amsStrings, DateTime startDate, DateTime endDate, DateTime context, int timeMinutes)
		{
			DateTime contextDate = context.Date;

			string when = string.Empty;

			// With an all-day entry and start equal to end, GetDuration returns 1440. Any other
			// timeMinutes is shown as a duration, so 90 gives "1 hr 30 mins". A value of 1440
			// moves on to the next case.
			if (IsAllDay(startDate, endDate)
			&& startDate == endDate
			&& timeMinutes != GetDuration(startDate, endDate))
			{
				when = Verbose(TimeSpan.FromMinutes(timeMinutes));
			}
			else if (contextDate >= startDate && contextDate.AddDays(1.0) <= endDate || endDate == contextDate)
			{
				when = amsStrings.All + " " + amsStrings.Day;
			}
			else if (contextDate.Date == startDate.Date && startDate.Date == endDate.Date)
			{
				// Start and end on the context day give a range such as "09:00 - 10:30".
				when = string.Format("{0:t}", startDate) + " - " + string.Format("{0:t}", endDate);
			}
			else if (contextDate.Date == startDate.Date)
			{
				when = string.Format("{0:t}", startDate);
			}
			else if (contextDate.Date == endDate.Date)
			{
				// The end day alone shows the finish time followed by the unlocalized word
				// "Finish".
				when = string.Format("{0:t}", endDate) + " " + "Finish";
			}

			return when;
		}

		/// <summary>
		/// Uses only the Hours and Minutes components, so days and seconds are dropped. 25 hours
		/// gives "1 hr", and 45 seconds gives "0 mins".
		/// </summary>
		public static string Verbose(TimeSpan timeSpan)
		{
			int hours = timeSpan.Hours;
			int minutes = timeSpan.Minutes;

			if (hours == 1)
			{
				if (minutes == 0)
				{
					return string.Format("{0} hr", hours);
				}
				return string.Format("{0} hr {1} mins", hours, minutes);
			}
			else if (hours > 0)
			{
				if (minutes == 0)
				{
					return string.Format("{0} hrs", hours);
				}
				return string.Format("{0} hrs {1} mins", hours, minutes);
			}
			else
			{
				return string.Format("{0} mins", minutes);
			}
		}

		/// <summary>
		/// Turns integer weights of the chosen columns into fractions of the total width, which
		/// together add up to 1.
		/// </summary>
		public class SCColumWidthHelper
		{
			private Dictionary<SessionColumnSortKey, int> _columnWidthDictionary;
			private SessionColumnSortKey[] _requiredColumns;
			private int _totalWidthFactor;

			/// <summary>
			/// The total is summed once, in constructor order. Every required column must be a key
			/// of dict, or the indexer throws KeyNotFoundException.
			/// </summary>
			public SCColumWidthHelper(SessionColumnSortKey[] requiredColumns, Dictionary<SessionColumnSortKey, int> dict)
			{
				_columnWidthDictionary = dict;
				_requiredColumns = requiredColumns;
				_totalWidthFactor = 0;
				foreach (SessionColumnSortKey sck in requiredColumns)
				{
					_totalWidthFactor += _columnWidthDictionary[sck];
				}
			}

			/// <summary>
			/// columnIndex indexes the required-column array. For columns Exercise 6, Sets 1 and
			/// Reps 2, the total is 9, so index 0 gets 6/9 ≈ 0.667.
			/// </summary>
			public float GetWidth(int columnIndex)
			{
				SessionColumnSortKey sck = _requiredColumns[columnIndex];
				float result = (_columnWidthDictionary[sck] / (float)_totalWidthFactor);
				return result;
			}

			/// <summary>
			/// Returns a new dictionary of default weights from 1 to 6 on each call.
			/// ExerciseLibraryLink and the actual keys have no entry, so they cannot be used as
			/// required columns with these weights.
			/// </summary>
			public static Dictionary<SessionColumnSortKey, int> Get()
			{
				int narrow = 1;
				int small = 2;
				int medium = 3;
				int large = 4;
				int xtraLarge = 5;
				int xxLarge = 6;

				Dictionary<SessionColumnSortKey, int> dict = new Dictionary<SessionColumnSortKey, int>()
				{
					{SessionColumnSortKey.CustomColumn, xtraLarge},
					{SessionColumnSortKey.Distance, large},
					{SessionColumnSortKey.RecoveryTime, medium},
					{SessionColumnSortKey.Reps, small},
					{SessionColumnSortKey.Sets, narrow},
					{SessionColumnSortKey.SuperSets, small},
					{SessionColumnSortKey.Tempo, medium},
					{SessionColumnSortKey.Time, small},
					{SessionColumnSortKey.Weight, small},
					{SessionColumnSortKey.Url, small},
					{SessionColumnSortKey.Description, xxLarge},
					{SessionColumnSortKey.Exercise, xxLarge}
				};
				return dict;
			}
		}
	}
}
