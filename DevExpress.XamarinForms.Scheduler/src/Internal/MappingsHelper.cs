/*
 * Wires two-way bindings between scheduler item properties and the data-source fields named by
 * their mappings, converting values in each direction. Each Bind method reads the item's Mapping
 * once, then registers with the binder a first delegate that turns the property value into a field
 * value through ConvertBackCore and a second that turns a field value into the property type
 * through ConvertCore. Those two cores use the mapping's converter and conversion behavior to
 * decide whether the built-in conversion (boolean, string, color, date-time, recurrence XML,
 * reminder XML) runs before, after or instead of the user converter. Date-time, recurrence and
 * reminder conversions read the item's TimeZoneEngine and TimeZoneId when the binder invokes them,
 * so their results depend on the zone the item holds at that moment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using DevExpress.Utils.Serializing.Helpers;
using Xamarin.Forms;
using System.Linq;
namespace DevExpress.XamarinForms.Scheduler.Internal {
	static class MappingsHelper {
		/// <summary>
		/// Both null and DBNull count as a missing value, so every converter built on this treats
		/// them alike.
		/// </summary>
		static bool IsNull(object value) {
			return value is DBNull || value == null;
		}
		static bool ToBoolean(object value) {
			// A missing value becomes false; anything else goes through Convert.ToBoolean with the
			// invariant culture, so the string "True" or the integer 1 gives true.
			return !IsNull(value) && Convert.ToBoolean(value, CultureInfo.InvariantCulture);
		}
		static string ToString(object value) {
			// DBNull becomes an empty string, and Convert.ToString also returns an empty string
			// for null, so this never yields null.
			return ((value is DBNull)) ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
		}
		static object ToObject(object value) {
			return (IsNull(value)) ? null : value;
		}
		/// <summary>
		/// The value is read as Int64 and then cast to int, so in an unchecked context an unsigned
		/// ARGB field such as 4278190080 (0xFF000000) wraps to -16777216 instead of overflowing.
		/// </summary>
		static int ToInt(object value) {
			return (int)Convert.ToInt64(value, CultureInfo.InvariantCulture);
		}
		static AppointmentType ToAppointmentType(object value) {
			// A missing type falls back to Normal; any other integer is cast directly to the enum.
			return IsNull(value) ? AppointmentType.Normal : (AppointmentType)Convert.ToInt32(value, CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// A missing value gives default(Color); otherwise the saving type is resolved from the
		/// field's runtime type when none was given explicitly.
		/// </summary>
		static Color ColorConvert(object value, ColorSavingType savingType) {
			if(IsNull(value))
				return default(Color);
			savingType = GetColorSavingType(savingType, value.GetType());
			switch(savingType) {
				case ColorSavingType.ColorInstance:
					return (Color)value;
				case ColorSavingType.ColorString:
					return ColorToStringSerializer.StringToColor(value as string);
				case ColorSavingType.ArgbColor:
					return ColorExtensions.FromArgb(ToInt(value));
				case ColorSavingType.OleColor:
					return ColorExtensions.FromOle(ToInt(value));
				default:
					throw new NotSupportedException();
			}
		}
		/// <summary>
		/// The target type is the field type the binder passes, so an automatic saving type writes
		/// a Color, a string or an integer to match that field.
		/// </summary>
		static object ColorConvertBack(Color value, ColorSavingType savingType, Type targetType) {
			savingType = GetColorSavingType(savingType, targetType);
			switch(savingType) {
				case ColorSavingType.ColorInstance:
					return value;
				case ColorSavingType.ColorString:
					return ColorToStringSerializer.ColorToString(value);
				case ColorSavingType.ArgbColor:
					return value.ToArgb();
				case ColorSavingType.OleColor:
					return value.ToOle();
				default:
					throw new NotSupportedException();
			}
		}
		/// <summary>
		/// An explicitly chosen saving type wins; the default value acts as automatic detection: a
		/// Color field keeps instances, a string field uses the string form, and any other type,
		/// such as an int column, uses ARGB integers.
		/// </summary>
		static ColorSavingType GetColorSavingType(ColorSavingType savingType, Type propertyType) {
			if(savingType != default(ColorSavingType))
				return savingType;
			if(propertyType == typeof(Color))
				return ColorSavingType.ColorInstance;
			else if(propertyType == typeof(string))
				return ColorSavingType.ColorString;
			else return ColorSavingType.ArgbColor;
		}
		/// <summary>
		/// A missing value becomes DateTime.MinValue. When the engine uses the default appointment
		/// time zone, the mode and the item's zone id are ignored; otherwise Utc mode forces the
		/// UTC id, and an empty id leaves the stored value unconverted. The engine must not be
		/// null, because it is dereferenced for every non-missing value.
		/// </summary>
		static DateTime DateTimeConvert(object value, DateTimeSavingMode mode, TimeZoneEngine timeZoneEngine, string timeZoneId) {
			if(value == null || value is DBNull)
				return DateTime.MinValue;
			var localTime = Convert.ToDateTime(value, CultureInfo.InvariantCulture);
			if(timeZoneEngine.UseDefaultAppointmentTimeZone)
				return timeZoneEngine.ToOperationTimeFromDefaultAppointmentTimeZone(localTime);
			timeZoneId = GetTimeZoneId(mode, timeZoneId);
			return string.IsNullOrEmpty(timeZoneId) ? localTime : timeZoneEngine.ToOperationTime(localTime, timeZoneId);
		}
		/// <summary>
		/// Mirrors DateTimeConvert branch for branch, so a value written and read back passes
		/// through the same time zone.
		/// </summary>
		static DateTime DateTimeConvertBack(DateTime value, DateTimeSavingMode mode, TimeZoneEngine timeZoneEngine, string timeZoneId) {
			if(timeZoneEngine.UseDefaultAppointmentTimeZone)
				return timeZoneEngine.FromOperationTimeToDefaultAppointmentTimeZone(value);
			timeZoneId = GetTimeZoneId(mode, timeZoneId);
			return string.IsNullOrEmpty(timeZoneId) ? value : timeZoneEngine.FromOperationTime(value, timeZoneId);
		}
		/// <summary>
		/// In the default saving mode an empty id is written as the engine's local zone id; in
		/// other modes the value is written as given.
		/// </summary>
		static object TimeZoneIdConvertBack(string value, DateTimeSavingMode mode) {
			if(mode == default(DateTimeSavingMode) && string.IsNullOrEmpty(value))
				return TimeZoneEngine.Local.Id;
			return value;
		}
		/// <summary>
		/// Utc mode overrides whatever zone id the item carries.
		/// </summary>
		static string GetTimeZoneId(DateTimeSavingMode mode, string timeZoneId) {
			return (mode == DateTimeSavingMode.Utc) ? TimeZoneInfo.Utc.Id : timeZoneId;
		}
		/// <summary>
		/// With no user converter, only the built-in converter runs. InPlaceOfMapping replaces it,
		/// and the user result must already be a T or the cast throws. The default behavior runs
		/// the user converter on the raw field value and then normalizes its output, for example
		/// turning a returned DBNull into false for a bool. BetweenMappingAndProperty normalizes
		/// first, so the user converter receives true rather than "True". Any other behavior throws
		/// NotSupportedException.
		/// </summary>
		static T ConvertCore<T>(object value, Func<object, T> defaultConverter, Mapping m, object parameter) {
			Type targetType = typeof(T);
			if(m.ActualConverter == null)
				return defaultConverter(value);
			if(m.ConversionBehavior == MappingConversionBehavior.InPlaceOfMapping)
				return (T)m.ActualConverter.Convert(value, targetType, parameter, CultureInfo.InvariantCulture);
			if(m.ConversionBehavior == default(MappingConversionBehavior))
				return defaultConverter(m.ActualConverter.Convert(value, targetType, parameter, CultureInfo.InvariantCulture));
			if(m.ConversionBehavior == MappingConversionBehavior.BetweenMappingAndProperty)
				return (T)m.ActualConverter.Convert(defaultConverter(value), targetType, parameter, CultureInfo.InvariantCulture);
			throw new NotSupportedException();
		}
		/// <summary>
		/// Applies the converters in the reverse order of ConvertCore for the same behavior, so a
		/// round trip undoes them symmetrically. The target type is always object because the field
		/// type isn't known here.
		/// </summary>
		static object ConvertBackCore<T>(T value, Func<T, object> defaultConverter, Mapping m, object parameter) {
			Type targetType = typeof(object);
			if(m.ActualConverter == null)
				return defaultConverter(value);
			if(m.ConversionBehavior == MappingConversionBehavior.InPlaceOfMapping)
				return m.ActualConverter.ConvertBack(value, targetType, parameter, CultureInfo.InvariantCulture);
			if(m.ConversionBehavior == default(MappingConversionBehavior))
				return m.ActualConverter.ConvertBack(defaultConverter(value), targetType, parameter, CultureInfo.InvariantCulture);
			if(m.ConversionBehavior == MappingConversionBehavior.BetweenMappingAndProperty)
				return defaultConverter((T)m.ActualConverter.ConvertBack(value, targetType, parameter, CultureInfo.InvariantCulture));
			throw new NotSupportedException();
		}
		/// <summary>
		/// The mapping is captured when the binding is made, so these delegates use that Mapping
		/// instance. The converter parameter is the item on write-back and its SourceObject on
		/// load.
		/// </summary>
		public static void BindObject<T>(T o, IDataBinder<T> binder, string prop, Func<T, Mapping> getM, Func<T, object> getProp, Action<T, object> setProp)
			where T : SourceObjectContainer {
			var m = getM(o);
			binder.BindTwoWay(prop, m.FieldName, (x, t) => ConvertBackCore<object>(getProp(x), vv => vv, m, x), (x, v) => setProp(x, ConvertCore(v, ToObject, m, x.SourceObject)));
		}
		public static void BindBoolean<T>(T o, IDataBinder<T> binder, string prop, Func<T, Mapping> getM, Func<T, bool> getProp, Action<T, bool> setProp)
			where T : SourceObjectContainer {
			var m = getM(o);
			binder.BindTwoWay(prop, m.FieldName, (x, t) => ConvertBackCore<bool>(getProp(x), vv => vv, m, x), (x, v) => setProp(x, ConvertCore<bool>(v, ToBoolean, m, x.SourceObject)));
		}
		public static void BindString<T>(T o, IDataBinder<T> binder, string prop, Func<T, Mapping> getM, Func<T, string> getProp, Action<T, string> setProp)
			where T : SourceObjectContainer {
			var m = getM(o);
			binder.BindTwoWay(prop, m.FieldName, (x, t) => ConvertBackCore<string>(getProp(x), vv => vv, m, x), (x, v) => setProp(x, ConvertCore<string>(v, ToString, m, x.SourceObject)));
		}
		/// <summary>
		/// The saving type chosen here is captured and applies in both directions.
		/// </summary>
		public static void BindColor<T>(T o, IDataBinder<T> binder, string prop, ColorSavingType savingType, Func<T, Mapping> getM, Func<T, Color> getProp, Action<T, Color> setProp)
			where T : SourceObjectContainer {
			var m = getM(o);
			binder.BindTwoWay(prop, m.FieldName, (x, t) => ConvertBackCore<Color>(getProp(x), vv => ColorConvertBack(vv, savingType, t), m, x), (x, v) => setProp(x, ConvertCore<Color>(v, vv => ColorConvert(vv, savingType), m, x.SourceObject)));
		}
		public static void BindTimeZoneId(AppointmentItem o, IDataBinder<AppointmentItem> binder, DateTimeSavingMode dateTimeSavingMode) {
			var m = o.Mappings.TimeZoneId;
			binder.BindTwoWay("TimeZoneId", m.FieldName, (x, t) => ConvertBackCore<string>(x.TimeZoneId, vv => TimeZoneIdConvertBack(vv, dateTimeSavingMode), m, x), (x, v) => x.TimeZoneId = ConvertCore<string>(v, ToString, m, x.SourceObject));
		}
		public static void BindDateTime(AppointmentItem o, IDataBinder<AppointmentItem> binder, string prop, Func<AppointmentItem, Mapping> getM, Func<AppointmentItem, DateTime> getProp, Action<AppointmentItem, DateTime> setProp, DateTimeSavingMode dateTimeSavingMode) {
			var m = getM(o);
			// The item's TimeZoneId is read on each call, not when binding, so the zone applied
			// follows the item's current value.
			binder.BindTwoWay(prop, m.FieldName, (x, t) => ConvertBackCore<DateTime>(getProp(x), vv => DateTimeConvertBack(vv, dateTimeSavingMode, x.TimeZoneEngine, x.TimeZoneId), m, x), (x, v) => setProp(x, ConvertCore<DateTime>(v, vv => DateTimeConvert(vv, dateTimeSavingMode, x.TimeZoneEngine, x.TimeZoneId), m, x.SourceObject)));
		}
		public static void BindAppointmentType(AppointmentItem o, IDataBinder<AppointmentItem> binder) {
			var m = o.Mappings.Type;
			binder.BindTwoWay("Type", m.FieldName, (x, t) => ConvertBackCore<AppointmentType>(x.Type, vv => vv, m, x), (x, v) => x.Type = ConvertCore<AppointmentType>(v, ToAppointmentType, m, x.SourceObject), false);
		}
		public static void BindRecurrenceInfo(AppointmentItem o, IDataBinder<AppointmentItem> binder, DateTimeSavingMode dateTimeSavingMode) {
			var m = o.Mappings.RecurrenceInfo;
			// Recurrence data is stored as XML. The write-back conversion builds that XML from the
			// item's Type, RecurrenceInfo and pattern reference. Loading sets the result through
			// SetRecurrenceInfoCore.
			binder.BindTwoWay("RecurrenceInfo", m.FieldName, (x, t) => ConvertBackCore<IRecurrenceInfo>(x.RecurrenceInfo, vv => RecurrenceInfoToXml(o, dateTimeSavingMode), m, x), (x, v) => o.SetRecurrenceInfoCore(ConvertCore<object>(v, vv => RecurrenceInfoFromXml(x, vv, dateTimeSavingMode), m, x.SourceObject)), null);
		}
		/// <summary>
		/// The branch depends on the item's Type, so Type must already hold its loaded value before
		/// this runs. Normal gives null, Pattern parses a full rule in the item's zone, and any
		/// other type parses a pattern reference.
		/// </summary>
		static object RecurrenceInfoFromXml(AppointmentItem o, object xmlData, DateTimeSavingMode dateTimeSavingMode) {
			if(o.Type == AppointmentType.Normal)
				return null;
			var xml = ToString(xmlData);
			if(o.Type == AppointmentType.Pattern)
				return RecurrenceInfoXmlPersistenceHelper.ObjectFromXml(xml, o.TimeZoneEngine, o.TimeZoneId, dateTimeSavingMode);
			else return PatternReferenceXmlPersistenceHelper.ObjectFromXml(xml);
		}
		/// <summary>
		/// Normal writes null, Pattern writes the full rule, and other types write a reference
		/// built from RecurrenceInfoId and RecurrenceIndex.
		/// </summary>
		static string RecurrenceInfoToXml(AppointmentItem o, DateTimeSavingMode dateTimeSavingMode) {
			if(o.Type == AppointmentType.Normal)
				return null;
			if(o.Type == AppointmentType.Pattern)
				return new RecurrenceInfoXmlPersistenceHelper(o.RecurrenceInfo, dateTimeSavingMode).ToXml();
			else return new PatternReferenceXmlPersistenceHelper(new PatternReference(o.RecurrenceInfoId, o.RecurrenceIndex)).ToXml();
		}
		public static void BindAppointmentReminders(AppointmentItem o, IDataBinder<AppointmentItem> binder) {
			var m = o.Mappings.Reminder;
			// Reminders are stored as XML in the item's time zone, and an empty collection is
			// written as null rather than as an empty document.
			binder.BindTwoWay("InternalReminders", m.FieldName, (x, t) => ConvertBackCore<DXObservableCollection<ReminderItem>>(x.InternalReminders, vv => AppointmentRemindersConvertBackCore(x, vv), m, x), (x, v) => x.SetReminders(ConvertCore<IList<ReminderItem>>(v, vv => AppointmentRemindersConvertCore(x, vv), m, x.SourceObject), false), null);
		}
		static IList<ReminderItem> AppointmentRemindersConvertCore(AppointmentItem o, object value) {
			return ReminderXmlHelper.LoadFromXml(ToString(value), o.TimeZoneEngine, o.TimeZoneId);
		}
		static object AppointmentRemindersConvertBackCore(AppointmentItem o, IEnumerable<ReminderItem> value) {
			return (value == null || value.Count() == 0) ? null : ReminderXmlHelper.ToXml(value, o.TimeZoneEngine, o.TimeZoneId);
		}
		/// <summary>
		/// Only custom field mappings with both a name and a mapping are bound; each binds the
		/// dictionary entry under that name. The foreach variable is scoped per iteration, so each
		/// pair of delegates keeps its own mapping. The converter parameter is the container o
		/// rather than the dictionary.
		/// </summary>
		public static void BindCustomFields<T>(T o, IDataBinder<ExpandoDictionaryObject> binder, MappingsBase mappings)
			where T : SourceObjectContainer {
			foreach(var m in mappings.CustomFieldMappings) {
				if(!string.IsNullOrEmpty(m.Name) && m.Mapping != null) {
					binder.BindTwoWay(m.Name, m.Mapping.FieldName, (x, t) => ConvertBackCore<object>(x[m.Name], vv => vv, m.Mapping, o), (x, v) => x[m.Name] = ConvertCore<object>(v, ToObject, m.Mapping, o.SourceObject));
				}
			}
		}
		/// <summary>
		/// The value must be non-null, since its runtime type is read. Both it and the target only
		/// need to be enumerable, so a string also passes this check.
		/// </summary>
		public static bool CanConvertListToList(object value, Type targetType)
		{
			if (!typeof(IEnumerable).IsAssignableFrom(value.GetType()))
				return false;
			if (!typeof(IEnumerable).IsAssignableFrom(targetType))
				return false; 
			return true;
		}
		/// <summary>
		/// A concrete target type is instantiated and filled, with null returned if the instance
		/// isn't an IList, as with a HashSet. The non-generic IEnumerable, IList and ICollection
		/// get a List&lt;object&gt;. For other interfaces a List of the source item type is built
		/// when one can be found, and List&lt;object&gt; otherwise.
		/// </summary>
		public static object ConvertListToList(IEnumerable value, Type targetType)
		{
			IList result = null;
			if (!targetType.IsInterface)
			{				
				result = ReflectionUtils.CreateInstance(targetType) as IList;
				if (result == null)
					return null;				
				foreach (var item in value)
					result.Add(item);
				return result;
			}
			if (targetType == typeof(IEnumerable) || targetType == typeof(IList) || targetType == typeof(ICollection))
				return value.OfType<object>().ToList();
			Type itemType = BoundCollectionBase<object>.GetSourceObjectType(targetType);
			if (itemType == null)
				return value.OfType<object>().ToList();
			result = ReflectionUtils.CreateInstance(typeof(List<>).MakeGenericType(itemType)) as IList;
			if (result == null)
				return null;
			foreach (var item in value)
				result.Add(item);
			return result;
		}
	}
}
