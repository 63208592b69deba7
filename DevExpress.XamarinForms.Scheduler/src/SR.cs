/*
 * Gets the member name out of a lambda such as () => x.Name, and gathers fixed strings for the
 * scheduler: messages for appointment type conversions that are not allowed, names for recurrence
 * settings, and reminder messages. GetPropertyName hands the lambda to GetPropertyNameCore. That
 * method uses GetMemberExpression to find the member access in the body, then rejects access made
 * through another property.
 */
namespace DevExpress.XamarinForms.Scheduler {
    using System;
    using System.Linq.Expressions;
    using System.Reflection;
	using DevExpress.XamarinForms.Scheduler.Internal;
	internal static class SR {
        /// <summary>
        /// Example: () =&gt; appointment.Subject returns "Subject"; the lambda body is only
        /// inspected, never run.
        /// </summary>
        public static string GetPropertyName<T>(Expression<Func<T>> expression) {
            return GetPropertyNameCore(expression);
        }
        static string GetPropertyNameCore(LambdaExpression expression) {
            // GetMemberExpression throws for a null lambda or a body that is not a member access,
            // before the check below runs.
            MemberExpression memberExpression = GetMemberExpression(expression);
            // Rejects chains through a property: () => a.B.C throws when B is a property, but
            // passes when B is a field.
            if (IsPropertyExpression(memberExpression.Expression as MemberExpression))
                throw new ArgumentException("expression");
            // Member.Name works for fields as well as properties, so () => obj.SomeField also
            // yields its name.
            return memberExpression.Member.Name;
        }
        static MemberExpression GetMemberExpression(LambdaExpression expression) {
            if (expression == null)
                throw new ArgumentNullException(nameof(expression));
            Expression selectorExpression = expression.Body;
            // Removes one conversion node. For example, when T is object and the member is a value
            // type, () => x.Count has the body Convert(x.Count). Only one level is removed.
            if (selectorExpression is UnaryExpression)
                selectorExpression = ((UnaryExpression)selectorExpression).Operand;
            MemberExpression result = selectorExpression as MemberExpression;
            // Anything other than a member access, such as the method call () => x.GetName(),
            // throws ArgumentException.
            if (!(selectorExpression is MemberExpression))
                throw new ArgumentException("expression");
            return result;
        }
        static bool IsPropertyExpression(MemberExpression expression) {
            // True only for a property access; null means the member was reached through something
            // that is not another member, and counts as false.
            return expression != null && expression.Member.MemberType == MemberTypes.Property;
        }
        /// <summary>
        /// Messages for appointment type changes that are not allowed. As the texts state, Normal
        /// and Pattern convert only to each other. Occurrence kinds must become DeletedOccurrence
        /// and then be copied to get a Normal or Pattern. DeletedOccurrence converts to neither.
        /// </summary>
        public static class AppointmentItemCollection {
            public const string Exception_NormalToOccurrence = "Normal apt can be only converted to Pattern." +
                "If you need to convert Normal to Occurrence: delete normal apt. And then get an occurrence with SchedulerControl.GetOccurrenceOrException.";
            public const string Exception_NormalToChangedOccurrence = "Normal apt can be only converted to Pattern." +
                 "If you need to convert Normal to ChangedOccurrence: delete normal apt. And then get an occurrence with SchedulerControl.GetOccurrenceOrException. " +
                 "Then you can convert this Occurrence apt to ChangedOccurrences by setting Type.";
            public const string Exception_NormalToDeletedOccurrence = "Normal apt can be only converted to Pattern." +
                 "If you need to convert Normal to DeletedOccurrence: delete normal apt. And then get an occurrence with SchedulerControl.GetOccurrenceOrException. " +
                 "Then you can convert this Occurrence apt to DeletedOccurrence by setting Type.";

            public const string Exception_PatternToOccurrence = "Pattern apt can be only converted to Normal." +
                 "If you need to convert Pattern to Occurrence: delete Pattern apt. And then get an occurrence with SchedulerControl.GetOccurrenceOrException.";
            public const string Exception_PatternToChangedOccurrence = "Pattern apt can be only converted to Normal." +
                 "If you need to convert Pattern to ChangedOccurrence: delete Pattern apt. And then get an occurrence with SchedulerControl.GetOccurrenceOrException. " +
                 "Then you can convert this Occurrence apt to ChangedOccurrences by setting Type.";
            public const string Exception_PatternToDeletedOccurrence = "Pattern apt can be only converted to Normal." +
                 "If you need to convert Pattern to DeletedOccurrence: delete Pattern apt. And then get an occurrence with SchedulerControl.GetOccurrenceOrException. " +
                 "Then you can convert this Occurrence apt to DeletedOccurrence by setting Type.";

            /// <summary>
            /// The embedded C# lines are part of the message text: example code shown to the caller
            /// that walks through the copy-then-retype route.
            /// </summary>
            public const string Exception_OccurrenceToNormal = "Occurrence cannot be converter to normal. First, convert Occurrence to DeletedOccurrence by setting Type. Then, you can create a normal appt." +
                "var newNormalApt = SchedulerControl.CopyAppointment(deletedOccurrence);" +
                "newNormalApt.Type = AppointmentType.Normal;" +
                "SchedulerControl.AppointmentItems.Add(newNormalApt);";
            public const string Exception_OccurrenceToPattern = "Occurrence cannot be converter to pattern. First, convert Occurrence to DeletedOccurrence by setting Type. Then, you can create a normal appt." +
                 "var newPatternApt = SchedulerControl.CopyAppointment(deletedOccurrence);" +
                 "newPatternApt.Type = AppointmentType.Pattern;" +
                 "SchedulerControl.AppointmentItems.Add(newPatternApt);";

            public const string Exception_ChangedOccurrenceToNormal = "ChangedOccurrence cannot be converter to normal. First, convert ChangedOccurrence to DeletedOccurrence by setting Type. Then, you can create a normal appt." +
                "var newNormalApt = SchedulerControl.CopyAppointment(deletedOccurrence);" +
                "newNormalApt.Type = AppointmentType.Normal;" +
                "SchedulerControl.AppointmentItems.Add(newNormalApt);";
            public const string Exception_ChangedOccurrenceToPattern = "ChangedOccurrence cannot be converter to pattern. First, convert ChangedOccurrence to DeletedOccurrence by setting Type. Then, you can create a normal appt." +
                 "var newPatternApt = SchedulerControl.CopyAppointment(deletedOccurrence);" +
                 "newPatternApt.Type = AppointmentType.Pattern;" +
                 "SchedulerControl.AppointmentItems.Add(newPatternApt);";

            public const string DeletedOccurrenceToNormal = "DeletedOccurrence cannot be converter to normal.";
            public const string DeletedOccurrenceToPattern = "DeletedOccurrence cannot be converter to Pattern.";
        }
        /// <summary>
        /// Fixed names for recurrence settings, one constant per setting plus the XML element name
        /// and a version name; keeping them as constants makes every use spell them the same.
        /// </summary>
        internal static class RecurrenceInfo {
            public const string AllDay = "AllDay";
            public const string DayNumber = "DayNumber";
            public const string End = "End";
            public const string FirstDayOfWeek = "FirstDayOfWeek";
            public const string Id = "Id";
            public const string Index = "Index";
            public const string Month = "Month";
            public const string OccurrenceCount = "OccurrenceCount";
            public const string Periodicity = "Periodicity";
            public const string Range = "Range";
            public const string RecurrenceRule = "RecurrenceRule";
            public const string Start = "Start";
            public const string TimeZoneId = "TimeZoneId";
            public const string Type = "Type";
            public const string WeekDays = "WeekDays";
            public const string WeekOfMonth = "WeekOfMonth";
            public const string XmlElementName = "RecurrenceInfo";
            public const string Version = "Version";
        }
        /// <summary>
        /// Name and messages for reminders: one for acting on a reminder that is not attached to an
        /// appointment, and one for attaching a reminder that already belongs to an appointment.
        /// </summary>
        public static class ReminderItem {
            public const string Reminder = "Reminder";
            public const string Exception_Dismiss_Snooze = "Reminder is not attached. Assign the reminder to the Appointment before performing  this action.";
            public const string Exception_Init = "This reminder is already assigned to an appointment.";
        }
    }
}
