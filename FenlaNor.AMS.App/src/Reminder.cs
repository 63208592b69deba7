/*
 * Keeps per-layout assessment reminders as one serialized string in the user's
 * IOSAssessmentEntryReminder preference and mirrors them as local notifications. Set and Delete
 * read the list, replace or drop the entry whose LayoutId matches, and write the serialized list
 * back. They then call RefreshReminders, which cancels every pending notification and schedules
 * each stored reminder again. Because entries are matched by LayoutId, Set leaves one reminder per
 * layout. The remaining helpers turn repeat options and reminders into list items for the UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using DalneTor.Core;

namespace FenlaNor.AMS.App
{
  /// <summary>
  /// A reminder for one assessment layout; a new one has no layout, does not repeat, and is set to
  /// the next whole hour.
  /// </summary>
  public sealed class Reminder
  {
    public DateTime DateTime { get; set; }

    public RepeatOption RepeatOption { get; set; }

    public int LayoutId { get; set; }

    public Reminder()
    {
      this.LayoutId = FP.UnknownId;
      this.DateTime = GetDefaultDateTime();
      this.RepeatOption = RepeatOption.None;
    }

    public Reminder(int layoutId, DateTime time, RepeatOption repeatOption)
    {
      this.LayoutId = layoutId;
      this.DateTime = time;
      this.RepeatOption = repeatOption;
    }

    public static IList<Reminder> GetReminders(IDataAccess dal, UserContext userContext, IFPNotificationStore store)
    {
      // The stored string is read for the current user, role, role membership and region.
      var value = PersonPreferenceDataAccess.GetStringValue(
          dal,
          userContext.User,
          userContext.Role,
          userContext.RoleMembership,
          userContext.Region,
          PreferenceStringIds.IOSAssessmentEntryReminder);

      var reminders = store.Deserialize(value);
      // A null result from the store becomes an empty list, so callers can enumerate without a
      // null check.
      if (reminders == null)
      {
        return new List<Reminder>();
      }
      return reminders;
    }

    public static void RefreshReminders(IDataAccess dal, UserContext userContext, IFPNotificationStore store)
    {
      var reminders = GetReminders(dal, userContext, store);
      // All layouts are loaded once so each title can name its layout; a reminder whose layout is
      // not found is still scheduled under the name "Unknown".
      var layouts = LayoutOrm.FindAll(dal.Orm, null, null, null, -1);

      // Cancelling everything first means a deleted reminder loses its notification and no
      // reminder is scheduled twice.
      store.CancelAllLocalNotification();
      foreach (var reminder in reminders)
      {
        var layout = layouts.Where(x => x.LayoutId == reminder.LayoutId).FirstOrDefault();

        SetReminderForLayout(reminder, layout, store);
      }
    }

    public static Reminder Get(IDataAccess dal, UserContext userContext, IFPNotificationStore store, int layoutId)
    {
      // Returns null when the layout has no reminder.
      return GetReminders(dal, userContext, store).Where(x => x.LayoutId == layoutId).FirstOrDefault();
    }

    public static void Set(IDataAccess dal, UserContext userContext, Reminder reminder, IFPNotificationStore store)
    {
      var value = PersonPreferenceDataAccess.GetStringValue(
          dal,
          userContext.User,
          userContext.Role,
          userContext.RoleMembership,
          userContext.Region,
          PreferenceStringIds.IOSAssessmentEntryReminder);

      // Any existing entry for the same layout is replaced, so saving twice for one layout leaves
      // a single reminder.
      var reminders = GetReminders(dal, userContext, store).ToList();
      var foundReminder = reminders.Where(x => x.LayoutId == reminder.LayoutId).FirstOrDefault();

      if (foundReminder != null)
      {
        reminders.Remove(foundReminder);
      }
      reminders.Add(reminder);

      value = store.Serialize(reminders);
      PersonPreferenceDataAccess.SetStringValue(
          dal,
          userContext.User,
          userContext.Role,
          userContext.RoleMembership,
          PreferenceStringIds.IOSAssessmentEntryReminder,
          value,
          userContext.User);

      // Rescheduling after the write keeps the notifications in step with the saved list.
      RefreshReminders(dal, userContext, store);
    }

    /// <summary>
    /// Maps each option to an English label; a value outside these cases yields an empty string.
    /// </summary>
    public static string RepeatOptionToString(RepeatOption option)
    {
      var ret = string.Empty;

      switch (option)
      {
        case RepeatOption.Day:
          ret = "Every Day";
          break;
        case RepeatOption.Month:
          ret = "Every Month";
          break;
        case RepeatOption.None:
          ret = "Once";
          break;
        case RepeatOption.Quarter:
          ret = "Every Quarter";
          break;
        case RepeatOption.Week:
          ret = "Every Week";
          break;
        case RepeatOption.Weekday:
          ret = "Every Weekday";
          break;
        case RepeatOption.Year:
          ret = "Every Year";
          break;
      }

      return ret;
    }

    public static void Delete(IDataAccess dal, UserContext userContext, IFPNotificationStore store, int layoutId)
    {
      var value = PersonPreferenceDataAccess.GetStringValue(
          dal,
          userContext.User,
          userContext.Role,
          userContext.RoleMembership,
          userContext.Region,
          PreferenceStringIds.IOSAssessmentEntryReminder);

      var reminders = GetReminders(dal, userContext, store).ToList();
      var foundReminder = reminders.Where(x => x.LayoutId == layoutId).FirstOrDefault();

      // A layout with no reminder is not an error: the unchanged list is still written back and
      // rescheduled.
      if (foundReminder != null)
      {
        reminders.Remove(foundReminder);
      }

      value = store.Serialize(reminders);
      PersonPreferenceDataAccess.SetStringValue(
          dal,
          userContext.User,
          userContext.Role,
          userContext.RoleMembership,
          PreferenceStringIds.IOSAssessmentEntryReminder,
          value,
          userContext.User);

      RefreshReminders(dal, userContext, store);
    }

    /// <summary>
    /// The notification id is the layout id itself, matching the one-reminder-per-layout rule.
    /// </summary>
    public static int GetIdForReminder(int layoutId)
    {
      return layoutId;
    }

    public static void SetReminderForLayout(Reminder reminder, Layout layout, IFPNotificationStore store)
    {
      var name = "Unknown";

      if (layout != null)
      {
        name = layout.Name;
      }

      var title = "Reminder: Enter a " + name + " assessment.";

      // A future time is scheduled as it is. A past one-time reminder is not scheduled. A past
      // repeating reminder is moved forward by one interval on this in-memory object only, so the
      // saved preference keeps the old time.
      if (reminder.DateTime >= DateTime.Now)
      {
        store.ScheduleLocalNotification(reminder, title);
      }
      else if (reminder.RepeatOption != RepeatOption.None)
      {
        reminder.DateTime = GetNexRepeatInterval(reminder.RepeatOption, reminder.DateTime);
        store.ScheduleLocalNotification(reminder, title);
      }
    }

    public static DateTime GetNexRepeatInterval(RepeatOption option, DateTime dateTime)
    {
      // None and any unknown option give FP.UnknownDate. Month, Quarter and Year use DateTime
      // calendar arithmetic, so 31 January plus one month gives the last day of February.
      switch (option)
      {
        case RepeatOption.Day:
          dateTime = dateTime.AddDays(1);
          break;
        case RepeatOption.Month:
          dateTime = dateTime.AddMonths(1);
          break;
        case RepeatOption.None:
          dateTime = FP.UnknownDate;
          break;
        case RepeatOption.Quarter:
          dateTime = dateTime.AddMonths(3);
          break;
        case RepeatOption.Week:
          dateTime = dateTime.AddDays(7);
          break;
        case RepeatOption.Weekday:
          // Starts at the next day and skips Saturday and Sunday: from Friday 09:00 it tries
          // Saturday and Sunday, then lands on Monday 09:00.
          var temp = dateTime.AddDays(1);
          while (temp.DayOfWeek == DayOfWeek.Sunday || temp.DayOfWeek == DayOfWeek.Saturday)
          {
            temp = temp.AddDays(1);
          }
          dateTime = temp;
          break;
        case RepeatOption.Year:
          dateTime = dateTime.AddYears(1);
          break;
        default:
          dateTime = FP.UnknownDate;
          break;
      }

      return dateTime;
    }

    public static void Clear(IDataAccess dal, UserContext userContext, IFPNotificationStore store)
    {
      string value = PersonPreferenceDataAccess.GetStringValue(
          dal,
          userContext.User,
          userContext.Role,
          userContext.RoleMembership,
          userContext.Region,
          PreferenceStringIds.IOSAssessmentEntryReminder);

      // The stored list is overwritten with an empty string and all notifications are cancelled;
      // unlike Delete, nothing is rescheduled.
      value = string.Empty;
      PersonPreferenceDataAccess.SetStringValue(
          dal,
          userContext.User,
          userContext.Role,
          userContext.RoleMembership,
          PreferenceStringIds.IOSAssessmentEntryReminder,
          value,
          userContext.User);

      store.CancelAllLocalNotification();
    }

    public static IListItem GetItemFromReminder(IAMSStrings amsStrings, IList<Layout> layouts, Reminder reminder)
    {
      var layout = layouts.Where(x => x.LayoutId == reminder.LayoutId).FirstOrDefault();
      // A reminder whose layout is missing shows the localized unknown-layout text; the
      // description is the repeat label.
      var name = amsStrings.UnknownAssessmentLayout;

      if (layout != null)
      {
        name = layout.Name;
      }

      return new ListControlValue(name, reminder.LayoutId) { Description = RepeatOptionToString(reminder.RepeatOption) };
    }

    public static IList<IListItem> GetReminderListItems(IAMSStrings amsStrings, IList<Layout> layouts, IList<Reminder> reminders)
    {
      var ret = reminders
        .Select(x => GetItemFromReminder(amsStrings, layouts, x))
        .ToList();
      return ret;
    }

    public static IList<RepeatOption> GetRepeatOptions()
    {
      return new List<RepeatOption>
      {
        RepeatOption.None,
        RepeatOption.Day,
        RepeatOption.Week,
        RepeatOption.Weekday,
        RepeatOption.Month,
        RepeatOption.Quarter,
        RepeatOption.Year
      };
    }

    /// <summary>
    /// Only the minutes are zeroed: at 14:37:20 this gives 15:37:20, then 15:00:20, with seconds
    /// and milliseconds kept.
    /// </summary>
    public static DateTime GetDefaultDateTime()
    {
        DateTime defaultTime = DateTime.Now.AddHours(1);
        defaultTime = defaultTime.AddMinutes(0-defaultTime.Minute);
        return defaultTime;
    }

    public static IListItem GetReminderOrDefault(int layoutId, IList<IListItem> layouts)
    {
      // Falls back to the first item when no value matches; the result is null only for an empty
      // list.
      var reminderLayout = layouts.Where(x => x.Value == layoutId).FirstOrDefault();

      if (reminderLayout == null)
      {
        reminderLayout = layouts.FirstOrDefault();
      }

      return reminderLayout;
    }

    public static IList<IListItem> GetRepeatOptionListItems()
    {
      return ToListItems(GetRepeatOptions());
    }

    public static IList<IListItem> ToListItems(IList<RepeatOption> options)
    {
      // Sorted by display text rather than enum order, so "Once" comes last after the "Every ..."
      // entries.
      return options.Select(x => ToListItem(x)).OrderBy(x => x.Text).ToList();
    }

    public static IListItem ToListItem(RepeatOption option)
    {
      return new ListControlValue() { Text = RepeatOptionToString(option), Value = (int)option };
    }
  }
}
